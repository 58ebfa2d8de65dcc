/*
 * Checks how ClockXml reads integer and string attributes from XML nodes, and checks the design in
 * the build output. The scaling tests change the static ClockXml.Scale, which every caller shares,
 * so ScaledAt sets it for one read only and then restores it. The design test reads image sizes
 * from PNG headers and checks each hand against them.
 */
using System;
using System.IO;
using System.Xml;
using Xunit;

namespace clock
{
    public class ClockXmlTests
    {
        private static XmlNode Node(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            return doc.DocumentElement;
        }

        /// <summary>
        /// Restoring Scale in finally, even when the read throws, keeps one test's factor from
        /// leaking into later reads.
        /// </summary>
        private static int ScaledAt(double scale, XmlNode node, string name)
        {
            double saved = ClockXml.Scale;
            ClockXml.Scale = scale;
            try
            {
                return ClockXml.GetScaledIntValue(node, name, 0);
            }
            finally
            {
                ClockXml.Scale = saved;
            }
        }

        [Fact]
        public void ScaledValueIsTruncated()
        {
            // 101 × 0.5 = 50.5, which comes back truncated to 50 rather than rounded to 51.
            Assert.Equal(50, ScaledAt(0.5, Node("<Hand centerX=\"101\" />"), "centerX"));
        }

        [Fact]
        public void ScaleZeroLeavesValue()
        {
            // A scale of 0 returns the raw 101 instead of 0.
            Assert.Equal(101, ScaledAt(0, Node("<Hand centerX=\"101\" />"), "centerX"));
        }

        [Fact]
        public void NullNodeOrMissingAttributeGivesDefault()
        {
            Assert.Equal(7, ClockXml.GetIntValue(null, "centerX", 7));
            Assert.Equal("static", ClockXml.GetStringValue(Node("<Hand />"), "type", "static"));
        }

        [Fact]
        public void NonNumericTextThrows()
        {
            // An attribute that is present but not numeric throws rather than falling back to the
            // default.
            Assert.Throws<FormatException>(() => ClockXml.GetIntValue(Node("<Hand centerX=\"left\" />"), "centerX", 0));
        }

        /// <summary>
        /// The program takes the first design under its folder, so the build output must hold one
        /// whose hands pivot inside their images at the dial's centre.
        /// </summary>
        [Fact]
        public void BuildOutputHoldsShippedDesign()
        {
            // Four parent steps lead from the test binary's folder up to the folder that holds
            // src.
            string folder = Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "..",
                "src", "bin", "Debug", "net48", "designs", "Plain");
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(folder, "specs.xml"));
            int[] dial = PngSize(Path.Combine(folder, ClockXml.GetStringValue(doc.SelectSingleNode("//Dial"), "image", "")));
            XmlNodeList hands = doc.SelectNodes("//Hand");
            Assert.Equal(3, hands.Count);
            foreach (XmlNode hand in hands)
            {
                int[] size = PngSize(Path.Combine(folder, ClockXml.GetStringValue(hand, "image", "")));
                Assert.InRange(ClockXml.GetIntValue(hand, "centerX", -1), 0, size[0] - 1);
                Assert.InRange(ClockXml.GetIntValue(hand, "centerY", -1), 0, size[1] - 1);
                // The offset is half the dial size by integer division, so a 301-pixel-wide dial
                // gives 150.
                Assert.Equal(dial[0] / 2, ClockXml.GetIntValue(hand, "offsetX", -1));
                Assert.Equal(dial[1] / 2, ClockXml.GetIntValue(hand, "offsetY", -1));
            }
        }

        /// <summary>
        /// PNG stores width and height as big-endian 32-bit integers at bytes 16–19 and 20–23,
        /// after the 8-byte signature and the IHDR chunk's length and type; the result is {width,
        /// height}.
        /// </summary>
        private static int[] PngSize(string path)
        {
            byte[] b = File.ReadAllBytes(path);
            return new int[] { b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23] };
        }
    }
}
