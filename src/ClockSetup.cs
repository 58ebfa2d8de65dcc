/*
 * Finds clock designs by walking a folder tree for specs.xml files, then reads a chosen design's
 * scale, face image and hands from that XML. The calls are meant to run in this order: OpenXmlDoc
 * (done by FindClocks), GetScale, GetFaceImage, then GetHands. GetFaceImage reads Scale and
 * records FaceWidth and FaceHeight, which each hand then uses to place its image. While hands are
 * read, UpdateMs drops to the shortest refresh interval that any hand needs, starting from one
 * day.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Windows.Controls;

namespace clock
{
    class ClockSetup
    {
        public string Name { get; private set; }
        public string Path { get; private set; }
        public XmlDocument XmlDoc { get; private set; }
        public List<Hand> Hands { get; private set; }
        public Image FaceImage { get; private set; }
        public int FaceWidth { get; private set; }
        public int FaceHeight { get; private set; }

        public int UpdateMs { get { return _UpdateMs; } }

        /// <summary>
        /// Starts at one day in milliseconds and can only decrease, because GetUpdateTime keeps
        /// whichever value is smaller.
        /// </summary>
        private int _UpdateMs = 24 * 60 * 60 * 1000;


        /// <summary>
        /// -1 marks a scale that has not been read yet, so GetScale knows it must look it up.
        /// </summary>
        private double _Scale = -1;
        public double Scale
        {
            get
            {
                return _Scale;
            }
            set
            {
                _Scale = value;
            }
        }

        public double GetScale()
        {
            // The value is read only once. A Scale element with percent 150 gives 1.5, and a
            // missing element or attribute gives the default 100, which is 1.0.
            if (_Scale == -1)
            {
                XmlNode node = XmlDoc.SelectSingleNode("//Scale");
                _Scale = ClockXml.GetIntValue(node, "percent", 100) / 100.0;
            }
            return Scale;
        }

        public ClockSetup(string name, string path)
        {
            Name = name;
            Path = path;
            XmlDoc = new XmlDocument();
        }

        public XmlDocument OpenXmlDoc()
        {
            XmlDoc.Load(Path);
            return XmlDoc;
        }

        public static List<ClockSetup> FindClocks(string basePath)
        {
            List<ClockSetup> list = new List<ClockSetup>();

            // any specs in the folder
            foreach (string f in Directory.GetFiles(basePath, "specs.xml"))
            {
                ClockSetup clock = new ClockSetup("", f);
                XmlNode node = clock.OpenXmlDoc().SelectSingleNode("/WatchData");
                // A design without a Name attribute on WatchData is listed as "Unnamed".
                clock.Name = ClockXml.GetStringValue(node, "Name", "Unnamed");
                list.Add(clock);
            }

            // check children 
            foreach (string dir in Directory.GetDirectories(basePath))
            {
                // The recursion is depth-first, so a folder's own design comes before the designs
                // in its subfolders.
                list.AddRange(FindClocks(dir));
            }
            return list;
        }

        public Image GetFaceImage()
        {
            ClockImage clockImage = new ClockImage();
            clockImage.Scale = Scale;

            XmlNode node = XmlDoc.SelectSingleNode("//Dial");
            string imageName = node.Attributes.GetNamedItem("image").Value;
            int w, h;
            FaceImage = clockImage.CreateImage(System.IO.Path.GetDirectoryName(Path) + "\\" + imageName, out w, out h);
            FaceWidth = w;
            FaceHeight = h;
            return FaceImage;
        }

        public List<Hand> GetHands()
        {
            if (Hands == null)
            {
                Hands = new List<Hand>();
            }
            else
            {
                Hands.Clear();
            }

            foreach (XmlNode node in XmlDoc.SelectNodes("//Hand"))
            {
                AddHand(node);
            }
            return Hands;
        }

        private void AddHand(XmlNode node)
        {
            Hand hand = new Hand();
            hand.FromXml(node);
            // Monthday hands get no image here; their day-specific picture is loaded later through
            // ClockImage.GetDayImage.
            if (hand.Type != "monthday")
            {
                hand.LoadImage(FaceWidth, FaceHeight, System.IO.Path.GetDirectoryName(Path), Scale);
            }
            Hands.Add(hand);
            GetUpdateTime(hand);
        }

        private void GetUpdateTime(Hand hand)
        {
            // Worked values: a second hand with precision 250 refreshes every 250 ms, and a minute
            // hand with precision 15 every 15 s. An hour hand with precision 5 refreshes every 5
            // minutes, and a weekday or monthday hand with precision 6 every 6 hours. Precision 0
            // keeps one refresh per unit, and types not listed leave the value unchanged.
            int ms = _UpdateMs;
            switch (hand.Type)
            {
                case "second":
                    ms = 1000;
                    if (hand.Precision > 0)
                    {
                        ms = hand.Precision;
                    }
                    break;
                case "minute":
                    ms = 60 * 1000;
                    if (hand.Precision > 0)
                    {
                        ms = hand.Precision * 1000;
                    }
                    break;
                case "hour":
                case "24-hour":
                    ms = 60 * 60 * 1000;
                    if (hand.Precision > 0)
                    {
                        ms = hand.Precision * 60 * 1000;
                    }
                    break;
                case "weekday":
                case "monthday":
                    ms = 24 * 60 * 60 * 1000;
                    if (hand.Precision > 0)
                    {
                        ms = hand.Precision * 60 * 60 * 1000;
                    }
                    break;
                default:
                    break;

            }
            if (ms < _UpdateMs)
            {
                _UpdateMs = ms;
            }
        }
    }
}
