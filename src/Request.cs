/*
 * Holds one API call as a path relative to the client's base address plus optional form fields;
 * null fields make sendRequest use GET instead of POST.
 */
using System.Collections.Generic;

namespace Lorlevex
{
    internal class Request
    {
		public string endpoint;
		public List<KeyValuePair<string, string>> fields;
		public Request(string endpoint, List<KeyValuePair<string, string>> fields)
		{
			this.endpoint = endpoint;
			this.fields = fields;
		}
	}
}
