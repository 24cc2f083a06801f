/*
 * Contract for the SOAP backend: fetch reader, center, project-event and presence lists, check
 * access for an event, push the local config and set the reader id.
 */
using System;
using System.Collections.Generic;
using CawTab.Models;

namespace CawTab.Data
{
	public interface ISoapService
	{
        List<Reader> RefreshReadersAsync();

        List<Center> RefreshCentersAsync();

        List<ProjectEvent> RefreshProjectEventsAsync();

        List<Presence> RefreshPresenceAsync();

        void CheckAccessControl(ProjectEvent projectEvent);

		void UpdateConfig(AppConfig localConfig);

		void SetReaderId (String id);
	}
}
