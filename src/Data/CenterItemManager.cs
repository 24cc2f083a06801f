/*
 * Wraps the injected SOAP service and returns the center list from its call, with no caching or
 * filtering.
 */
using System.Collections.Generic;
using CawTab.Models;

namespace CawTab.Data
{
	public class CenterItemManager
	{
        ISoapService soapService;

        public CenterItemManager(ISoapService service)
        {
            soapService = service;
        }

		public List<Center> GetCenterItemAsync()
		{
            return soapService.RefreshCentersAsync();
		}


	}
}
