/*
 * Turns a play held in FieldData into a JSON animation description. Export drives a FieldLogicPlay
 * screen by screen and records one frame per step for each player, ball and marker: position,
 * image size, angle and scale. Export first fills the shared exportInfo header and its item list.
 * GenerateFrames then calls SaveFramePoints, which appends each frame to the item with the
 * matching ItemId. spaInfo is the serialized result and can also be written as XML.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using System.Xml.Serialization;
using System.Xml;
using System.IO;

namespace peltevo.SportPro3.Data
{
    public class ExportData
    {
        /// <summary>
        /// Number of frames to repeat the starting state before the play and the final state after
        /// it.
        /// </summary>
        int iIntroFrames;

        FieldData oFieldData = null;
        FieldInfo oFieldInfo = null;

        public int IntroFrames
        {
            get { return iIntroFrames; }
            set { iIntroFrames = value; }
        }

        /// <summary>
        /// Must be set before Export, which reads Offset.X and Offset.Y without a null check.
        /// </summary>
        public FieldPoint Offset
        {
            get;
            set;
        }

        public FieldData Data
        {
            get { return oFieldData; }
            set { oFieldData = value; }
        }

        public FieldInfo Info
        {
            get { return oFieldInfo; }
            set { oFieldInfo = value; }
        }

        public float IconScale
        {
            get;
            set;
        }

        public ExportData()
        {
            // Zero padding by default, so only the play's own steps are recorded.
            this.IntroFrames = 0;            
        }

        /// <summary>
        /// The StreamWriter path constructor creates the file or overwrites an existing one.
        /// </summary>
        public void Export(string filename)
        {
            string json = this.Export();

            using (StreamWriter w = new StreamWriter(filename))
            {
                w.Write(json);
                w.Close();
            }
        }

        /// <summary>
        /// Shared between Export and SaveFramePoints; each Export call replaces it, so frames from
        /// earlier exports are not kept.
        /// </summary>
        spaInfo exportInfo = null;

        public string Export()
        {
            // refresh all frames
            this.Data.RefreshFrames();

            exportInfo = new spaInfo();
            exportInfo.Scale = this.Data.FieldHeader.Scale;
            exportInfo.IconScale = this.IconScale;
            exportInfo.OffsetX = Offset.X;
            exportInfo.OffsetY = Offset.Y;
            exportInfo.Items = new List<spaItem>();

            FieldLogicPlay fieldLogicPlay = new FieldLogicPlay(this.Data, this.Info, null);
            // Owners is the list SaveFramePoints reads for each frame.
            fieldLogicPlay.ShowOwners = true;

            fieldLogicPlay.UpdateData();

            // Taken from MaxFrame after UpdateData, so it does not include the IntroFrames
            // padding.
            exportInfo.TotalFrames = fieldLogicPlay.MaxFrame;

            FieldData.ItemList items = this.Data.Items.GetItemsByNoLines();
            foreach (FieldData.Item item in items)
            {
                // Only these three types get a track; other items get no spaItem, and their owners
                // are skipped when frames are saved.
                if (item.ItemType == enItemType.Player || item.ItemType == enItemType.Ball || item.ItemType == enItemType.Marker)
                {
                    spaItem spaItem = new spaItem();
                    spaItem.Id = item.ItemId;
                    spaItem.Title = item.Name;
                    spaItem.Frames = new List<spaFrames>();
                    spaItem.Type = item.ItemType.ToString();

                    exportInfo.Items.Add(spaItem);
                }
            }

            // Must run after the items are registered, because SaveFramePoints finds each item by
            // ItemId in exportInfo.Items.
            GenerateFrames(fieldLogicPlay);

            // convert into JSON string
            string json = exportInfo.ToJSON();

            // return json string
            return json;
        }

        /// <summary>
        /// The final state is saved only by the trailing padding. For example, with IntroFrames 2
        /// and NextScreen returning false three times before true, each item gets 2 + 3 + 2 = 7
        /// frames.
        /// </summary>
        void GenerateFrames(FieldLogicPlay oFieldLogicPlay)
        {
            for (int i = 0; i < this.IntroFrames; i++)
            {
                this.SaveFramePoints(oFieldLogicPlay.Owners);
            }

            // show next screen until completed
            while (!oFieldLogicPlay.NextScreen())
            {
                // save owners points
                this.SaveFramePoints(oFieldLogicPlay.Owners);
            }

            for (int i = 0; i < this.IntroFrames; i++)
            {
                this.SaveFramePoints(oFieldLogicPlay.Owners);
            }
        }

        void SaveFramePoints(FieldData.ItemList listOwners)
        {
            foreach (FieldData.Item owner in listOwners)
            {
                // retrieve 'spaItem' with the same item id
                spaItem spaItem = this.exportInfo.Items.Find(_item => (_item.Id == owner.ItemId));

                if (spaItem != null)
                {
                    // Non-ball items always record scale 1; only balls take a per-frame scale from
                    // their image.
                    float scale = 1;

                    // get image
                    ImageInfo image = this.Data.Images.GetById(owner.ImageId);
                    FieldSize imageSize = image.GetMainSize();

                    if (owner.ItemType == enItemType.Ball)
                    {
                        FieldData.ItemBall ball = owner as FieldData.ItemBall;

                        scale = image.GetImageScaleByIndex(ball.PlayImageIndex, ball.PlayPassMode);
                    }

                    // Each call appends exactly one frame per matched owner, so a frame's position
                    // in the list is its step number.
                    spaItem.Frames.Add(new spaFrames(owner.ItemPoint.X, owner.ItemPoint.Y, imageSize.Width, imageSize.Height, owner.Angle, scale));
                }
            }
        }
    }

    /// <summary>
    /// Version, Field and Orientation are never set by ExportData.Export, so they are serialized as
    /// null.
    /// </summary>
    [XmlRootAttribute("spa")]
    public class spaInfo
    {
        float _Scale = 0;
        float _IconScale = 0;
        int _TotalFrames = 0;
        float _OffsetX = 0;
        float _OffsetY = 0;
        List<spaItem> _Items;
        string _Version;
        string _Field;
        string _Orientation;

        [XmlElement("version")]
        public string Version
        {
            get { return _Version; }
            set { _Version = value; }
        }

        [XmlElement("field")]
        public string Field
        {
            get { return _Field; }
            set { _Field = value; }
        }

        /// <summary>
        /// "h" for a horizontal field, "v" for a vertical one.
        /// </summary>
        [XmlElement("orientation")]
        public string Orientation
        {
            get { return _Orientation; }
            set { _Orientation = value; }
        }

        [XmlElement("scale")]
        public float Scale
        {
            get { return _Scale; }
            set { _Scale = value; }
        }

        [XmlElement("icon_scale")]
        public float IconScale
        {
            get { return _IconScale; }
            set { _IconScale = value; }
        }

        [XmlElement("total_frames")]
        public int TotalFrames
        {
            get { return _TotalFrames; }
            set { _TotalFrames = value; }
        }

        public float OffsetX
        {
            get { return _OffsetX; }
            set { _OffsetX = value; }
        }

        public float OffsetY
        {
            get { return _OffsetY; }
            set { _OffsetY = value; }
        }

        [XmlArray("items")]
        [XmlArrayItem("item")]
        public List<spaItem> Items
        {
            get { return _Items; }
            set { _Items = value; }
        }

        public string ToXML()
        {
            //Create the output objects
            StringBuilder strBuilder = new StringBuilder();
            Utf8StringWriter output = new Utf8StringWriter(strBuilder);
            XmlSerializer serializer = new XmlSerializer(this.GetType());

            //Serialize into an output stream
            serializer.Serialize(output, this);
            output.Close();

            //Return the output buffer
            return strBuilder.ToString();
        }

        /// <summary>
        /// Json.NET names the keys after the properties, so the XmlElement names such as
        /// total_frames apply only to ToXML.
        /// </summary>
        public string ToJSON()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
