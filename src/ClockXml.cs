/*
 * Reads attributes from XML nodes and falls back to a default when the node or attribute is
 * missing. Integer values can also be multiplied by a shared static Scale.
 */
using System;
using System.Xml;

namespace clock
{
    class ClockXml
    {
        public static double Scale { get; set; }

        public static int GetScaledIntValue(XmlNode node, string name, int defaultValue)
        {
            int value = GetIntValue(node, name, defaultValue);
            // Scale 0 means no scaling. At 1.5 a value of 40 becomes 60, and results are truncated
            // toward zero.
            if (Scale != 0)
            {
                value = (int)(value * Scale);
            }
            return value;
        }
        public static int GetIntValue(XmlNode node, string name, int defaultValue)
        {
            // An attribute that is present but not numeric makes Convert.ToInt32 throw a
            // FormatException.
            return Convert.ToInt32(GetStringValue(node, name, defaultValue.ToString()));
        }
        public static string GetStringValue(XmlNode node, string name, string defaultValue)
        {
            string value = defaultValue;
            if (node != null)
            {
                XmlNode n = node.Attributes.GetNamedItem(name);
                if (n != null)
                {
                    value = n.Value;
                }
            }
            return value;
        }


    }
}
