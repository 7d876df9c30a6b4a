/*
 * Contract for receiving API call outcomes, keyed by a caller-supplied tag.
 */
using Newtonsoft.Json.Linq;

namespace Lorlevex
{
    internal interface ApiListener
    {
        void success(int tag, JObject response);
        void fail(int tag, int errorCode);
    }
}
