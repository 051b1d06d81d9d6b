/*
 * Builds an animation export of the current drill and writes it as XML to a file. Export copies
 * scale, field name, orientation and icon scale into a new spaInfo and adds one spaItem for each
 * player, ball or marker item, leaving lines out. GenerateFrames then steps a FieldLogicPlay
 * through the animation, and SaveFramePoints appends each owner's position and angle as a frame to
 * the spaItem with the same id. The exportInfo field is shared by these three methods and is only
 * created inside Export, so the private helpers work only during an Export call. Data, Info,
 * SportCtrl and Config must all be set before Export runs, because it dereferences each of them.
 */
using System;
using System.Collections.Generic;
using System.IO;


namespace peltevo.SportPro3.Data
{
    public class ExportXML
    {
        private SportController sportCtrl;
        /// <summary>
        /// Number of extra frames repeated before and after the animation; the constructor sets it
        /// to 0.
        /// </summary>
        private int iIntroFrames;
        private FieldData oFieldData;
        private FieldInfo oFieldInfo;
        private DrillConfig oConfig;
        /// <summary>
        /// Rebuilt on every Export call and filled in by GenerateFrames and SaveFramePoints.
        /// </summary>
        private spaInfo exportInfo;

        public int IntroFrames
        {
            get { return iIntroFrames; }
            set { iIntroFrames = value; }
        }

        public SportController SportCtrl
        {
            get { return sportCtrl; }
            set { sportCtrl = value; }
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

        public DrillConfig Config
        {
            get { return oConfig; }
            set { oConfig = value; }
        }

        public ExportXML()
        {
            this.IntroFrames = 0;
        }

        public void Export(string filename)
        {
            this.Data.RefreshFrames();

            // Exportinfo initialisieren - Normale Field-/Animator Info
            exportInfo = new spaInfo();
            exportInfo.Version = "1";
            exportInfo.Scale = this.Data.FieldHeader.Scale;
            exportInfo.Field = this.SportCtrl.Info.ShortName;
            // A rotation of 0 gives "h"; any other rotation value gives "v".
            exportInfo.Orientation = (this.Data.FieldHeader.Rotation == 0) ? "h" : "v";
            // Product of the drill's image scale and the field's pixel scale; for example, 0.5 * 2
            // gives 1.0.
            exportInfo.IconScale = this.oConfig.ImageScale * this.Info.PixelScale;
            exportInfo.Items = new List<spaItem>();

            // The play logic is prepared with ShowOwners set and UpdateData called before
            // GenerateFrames, which reads its Owners list on every step.
            FieldLogicPlay oFieldLogicPlay = new FieldLogicPlay(this.Data, this.Info, null);
            oFieldLogicPlay.ShowOwners = true;
            oFieldLogicPlay.UpdateData();

            exportInfo.TotalFrames = this.Data.Items.GetMaxNumberFrames();

            // Alle Items (ohne Linien) holen
            FieldData.ItemList items = this.Data.Items.GetItemsByNoLines();
            foreach (FieldData.Item item in items)
            {
                if (item.ItemType == enItemType.Player ||
                    item.ItemType == enItemType.Ball ||
                    item.ItemType == enItemType.Marker)
                {
                    spaItem oItem = new spaItem();
                    oItem.Id = item.ItemId;
                    oItem.Title = item.Name;
                    // Backslashes become forward slashes and the first character is dropped, so
                    // "\img\ball.png" becomes "img/ball.png"; a file name of length 0 would make
                    // Substring(1) throw.
                    oItem.Icon = this.SportCtrl.Info.Images.GetById(item.ImageId).MainFile.Replace("\\", "/").Substring(1);
                    oItem.Frames = new List<spaFrames>();
                    oItem.Type = item.ItemType.ToString();
                    // Item in lista speichern
                    exportInfo.Items.Add(oItem);
                }
            }

            // Frames can be added only after every item is in exportInfo.Items, because
            // SaveFramePoints looks items up by id there.
            GenerateFrames(oFieldLogicPlay);

            string xml = exportInfo.ToXML();
            // The StreamWriter(string) constructor replaces any existing file with the same name.
            using (StreamWriter sw = new StreamWriter(filename))
            {
                sw.Write(xml);
                sw.Close();
            }
        }

        /// <summary>
        /// Each item gets IntroFrames copies of the starting positions, then one frame for each
        /// NextScreen call that returns false, then IntroFrames copies of the final positions; with
        /// IntroFrames 3 and 10 such steps, every exported owner gets 16 frames.
        /// </summary>
        private void GenerateFrames(FieldLogicPlay oFieldLogicPlay)
        {
            for (int i = 0; i < this.IntroFrames; i++)
            {
                SaveFramePoints(oFieldLogicPlay.Owners);
            }

            while (oFieldLogicPlay.NextScreen() == false)
            {
                SaveFramePoints(oFieldLogicPlay.Owners);
            }

            for (int i = 0; i < this.IntroFrames; i++)
            {
                SaveFramePoints(oFieldLogicPlay.Owners);
            }
        }

        private void SaveFramePoints(FieldData.ItemList listOwners)
        {
            // Points alle Items
            foreach (FieldData.Item owner in listOwners)
            {
                // Owners whose id matches no exported item, such as line items, are skipped
                // because Find returns null for them.
                spaItem oItem = exportInfo.Items.Find(_item => _item.Id == owner.ItemId);
                if (oItem != null)
                {
                    // Only the point and angle come from the owner; the other three arguments are
                    // always 0, 0 and 1.0f.
                    oItem.Frames.Add(new spaFrames(owner.ItemPoint.X, owner.ItemPoint.Y, 0, 0, owner.Angle, 1.0f));
                }
            }
        }
    }
}
