using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace ConvenientLib.URIs
{
    public class URIParameterCollection : Collection<URIParams>
    {
        public void Add(string parameter, string value)
        {
            Add(new URIParams
            {
                Parameter = parameter,
                Value = value
            });
        }

        public string GetParameterString()
        {
            var list = this.Select(x => Uri.EscapeDataString(x.Parameter) + "=" + Uri.EscapeDataString(x.Value ?? string.Empty));
            var result = string.Join("&", list);

            return result;
        }
    }

    public class URIParams
    {
        public string Parameter { get; set; }
        public string Value { get; set; }
    }
}
