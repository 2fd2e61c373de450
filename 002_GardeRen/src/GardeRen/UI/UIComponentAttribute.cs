/*
 * Attribute that attaches a URL string to a type, read back through the read-only Url property.
 */
using System;

namespace GardeRen.UI
{
	public class UIComponentAttribute : System.Attribute
	{
		private string _url;

        public UIComponentAttribute(string url)
        {
            this._url = url;
        }

        public string Url
        {
            get { return _url; }
        }
    }
}
