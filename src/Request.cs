using Newtonsoft.Json.Linq;

namespace Lorlevex
{
    internal class Request
    {
		public string endpoint;
		public System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>> fields;
		public Request(string e, System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>> f)
		{
			endpoint = e;
			fields = f;
		}
	}
}
