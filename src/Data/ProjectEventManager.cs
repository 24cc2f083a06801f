/*
 * Passes project-event, access-control and presence calls straight to the injected SOAP service.
 * Each method hands its argument or result through without any processing of its own.
 */
using System.Collections.Generic;
using CawTab.Models;

namespace CawTab.Data
{
	public class ProjectEventManager
	{
        ISoapService soapService;

        public ProjectEventManager(ISoapService service)
        {
            soapService = service;
        }

		public List<ProjectEvent> GetProjectEventsAsync()
		{
            return soapService.RefreshProjectEventsAsync();
		}

        public void CheckAccessControl(ProjectEvent projectEvent)
        {
            soapService.CheckAccessControl(projectEvent);
        }

        public List<Presence> RefreshPresenceAsync()
        {
            return soapService.RefreshPresenceAsync();
        }


	}
}
