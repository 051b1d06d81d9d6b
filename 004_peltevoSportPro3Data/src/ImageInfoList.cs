namespace peltevo.SportPro3.Data
{
    /// <summary>
    /// Images keyed by Id. iCurrentId tracks the highest Id seen, so NextId stays above every
    /// stored Id.
    /// </summary>
    public class ImageInfoList : System.Collections.Generic.List<ImageInfo>
    {
        private int iCurrentId;

        public int NextId { get { return iCurrentId + 1; } }
        public int LastId { get { return iCurrentId; } }

        public ImageInfoList() { iCurrentId = 0; }
        public ImageInfoList(int iStart) { iCurrentId = iStart; }

        // Add a new item to the list
        public int Add(ImageInfo obj, bool bIncId)
        {
            if (bIncId)
            {
                iCurrentId++;
                obj.Id = iCurrentId;
            }
            else
            {
                if (obj.Id > iCurrentId) iCurrentId = obj.Id;
            }
            base.Add(obj);

            // Return the list position
            return (this.Count - 1);
        }

        /// <summary>
        /// This hides the List AddRange rather than overriding it, so a call through a
        /// List&lt;ImageInfo&gt; reference does not update the counter.
        /// </summary>
        public void AddRange(ImageInfoList c)
        {
            base.AddRange(c);
            foreach (ImageInfo i in this)
                iCurrentId = System.Math.Max(i.Id, iCurrentId);
        }

        // Get the internal indeex by the id
        public int IndexOf(int iItemId)
        {
            int index = 0;
            bool flagFound = false;

            while ((!flagFound) && (index < this.Count))
            {
                ImageInfo obj = this[index];
                if (obj.Id == iItemId)
                    flagFound = true;
                else
                    index++;
            }
            if (!flagFound) index = -1;

            // Return the positive integer
            return index;
        }

        // Returns a clone of all items of the given type (pattern or zone)
        // This is used for the toolbox
        public ImageInfoList GetByType(enItemType iType)
        {
            ImageInfoList listResult = new ImageInfoList();
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].ItemType == iType)
                {
                    listResult.Add(this[i].Copy(), false);
                }
            }
            return listResult;
        }

        // Returns the first item of the type
        public ImageInfo GetFirstOfType(enItemType iType)
        {
            int index = 0;
            bool flagFound = false;
            ImageInfo obj = null;

            while ((!flagFound) && (index < this.Count))
            {
                obj = (ImageInfo)this[index];
                if (obj.ItemType == iType)
                    flagFound = true;
                else
                    index++;
            }
            if (!flagFound) obj = null;

            // Return the object type
            return obj;
        }



        // Copy the current list and return it
        public ImageInfoList Copy()
        {
            ImageInfoList newlist = new ImageInfoList();

            for (int i = 0; i < this.Count; i++)
            {
                newlist.Add(this[i].Copy(), false);
            }
            return newlist;
        }

        // Gets the ZOrder of the image info if it's found
        public int GetZOrder(int id)
        {
            if (id != -1)
            {
                ImageInfo oImg = GetById(id);
                if (oImg == null)
                    return 1;
                else
                    return oImg.ZOrder;
            }
            return 1;
        }

        // Get the object by the id
        public ImageInfo GetById(int iItemId)
        {
            int index = IndexOf(iItemId);

            if (index > -1)
                return this[index];
            else
                return null;
        }


        // Scales the item images
        public void Scale(float fScale, float fPixelSize)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (fPixelSize != -1) this[i].PixelScale = fPixelSize;

                if (this[i].PixelScale != -1)
                    this[i].Scale(fScale);
            }
        }

        /// <summary>
        /// Case-insensitive, culture-aware title match. A null Title throws.
        /// </summary>
        public ImageInfo GetByName(string sName)
        {
            int i = 0;
            bool flagFound = false;

            ImageInfo oImg = null;
            while ((!flagFound) && (i < this.Count))
            {
                oImg = this[i];
                flagFound = oImg.Title.Equals(sName, System.StringComparison.CurrentCultureIgnoreCase);
                if(!flagFound) i++;
            }
            if (!flagFound) oImg = null;
            return oImg;
        }

        // Returns a clone of all line items of the given style and shape
        public ImageInfoList GetByLineStyle(enBaseLineStyles style, string shape)
        {
            ImageInfoList listResult = new ImageInfoList();
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].ItemType == enItemType.Line)
                {
                    if (this[i].Defaults.StartsWith(((int)style).ToString() + "," + shape + ","))
                    {
                        listResult.Add(this[i].Copy(), false);
                    }
                }
            }
            return listResult;
        }

        // Returns the size of the image
        public FieldSize GetImageSize(int iItemId)
        {
            FieldSize fSize;
            int index = IndexOf(iItemId);
            
            if (index > -1)
                fSize = this[index].GetMainSize();
            else {
                // Use a default size
                fSize = new FieldSize(12, 12);
            }
            
            return fSize;
        }
    }
}
