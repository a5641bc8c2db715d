using System;
using System.Reflection;

namespace PriteFen.Common
{
    public static class BaseApp
    {
        /// <summary>
        /// The title of the program's assembly; the event-log source and the service name.
        /// </summary>
        public static string ApplicationTitle
        {
            get
            {
                return ((AssemblyTitleAttribute)Attribute.GetCustomAttribute(typeof(BaseApp).Assembly, typeof(AssemblyTitleAttribute))).Title;
            }
        }
    }
}
