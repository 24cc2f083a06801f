/*
 * Thin wrapper that returns the reader list from the injected SOAP service, with no caching or
 * filtering.
 */
using System.Collections.Generic;
using CawTab.Models;

namespace CawTab.Data
{
	public class ReaderItemManager
	{
        ISoapService soapService;

        public ReaderItemManager(ISoapService service)
        {
            soapService = service;
        }

		public List<Reader> GetReaderItemAsync()
		{
            return soapService.RefreshReadersAsync();
		}


	}
}
