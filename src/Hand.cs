/*
 * Holds one clock hand's settings, read from a Hand XML element, and the Image control that draws
 * the hand. Position values are multiplied by ClockXml.Scale as they are read, so that scale must
 * be set before FromXml runs. LoadImage then places the picture on the face and gives it a new
 * rotation around its centre.
 */
using System;
using System.Windows.Controls;
using System.Xml;
using System.Windows.Media;
using System.Windows;

namespace clock
{
    class Hand
    {
        private Image _Image = new Image();

        public Image Image
        {
            get 
            {
                return _Image;
            }
            set
            {
                _Image = value;
            }
        }
        public string Type { get; set; }   
        public string ImageName { get; set; }
        public int CenterX { get; set; }
        public int CenterY { get; set; }
        public int OffsetX { get; set; }
        public int OffsetY { get; set; }
        public int TimeOffset { get; set; }

        public int Precision { get; set; }
        public int RetrogradeStart { get; set; }
        public int Angle { get; set; }
        public void FromXml(XmlNode node)
        {
            Type = ClockXml.GetStringValue(node, "type", "static");
            // Unlike the other attributes, image has no default and must be present.
            ImageName = node.Attributes.GetNamedItem("image").Value;

            CenterX = ClockXml.GetScaledIntValue(node, "centerX", 0);
            CenterY = ClockXml.GetScaledIntValue(node, "centerY", 0);
            OffsetX = ClockXml.GetScaledIntValue(node, "offsetX", 0);
            OffsetY = ClockXml.GetScaledIntValue(node, "offsetY", 0);
            TimeOffset = ClockXml.GetIntValue(node, "timeOffset", 0);
            Precision = ClockXml.GetIntValue(node, "precision", 0);
            RetrogradeStart = ClockXml.GetIntValue(node, "retrogradeStart", 0);
            Angle = ClockXml.GetIntValue(node, "angle", 0);
        }

        public void LoadImage(int faceWidth, int faceHeight, string imageRootPath, double scale)
        {
            ClockImage clockImage = new ClockImage();
            clockImage.Scale = scale;
            int w, h;
            clockImage.LoadImage(_Image, imageRootPath + "\\" +  ImageName, out w, out h);
            // Left and top put the picture's pivot on the face's offset point. Right and bottom
            // take up the rest, so the box is exactly w by h: for a 400-wide face, offsetX 200,
            // centerX 10 and w 20 give left 190 and right 190.
            _Image.Margin = new Thickness(OffsetX - CenterX, OffsetY - CenterY,
                faceWidth - (OffsetX - CenterX) - w, faceHeight - (OffsetY - CenterY) - h);
            // The window's timer reads this back as a RotateTransform and sets its Angle, so it
            // must stay a RotateTransform.
            _Image.RenderTransform = new RotateTransform(0, CenterX, CenterY);
        }
    }
}
