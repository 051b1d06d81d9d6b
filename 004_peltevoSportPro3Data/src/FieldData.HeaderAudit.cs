/*
 * Holds a play's header settings (print placement and scale, rotation, colour flag, title,
 * objective, comments, category, section bounds and a drill config) and simple audit entries that
 * pair a time text with an event text. Header.Copy builds a fresh Header field by field and gives
 * it its own config copy. Audit stamps each entry with the local time as a string unless a time
 * text is passed in.
 */
using System;

namespace peltevo.SportPro3.Data
{
    /// <summary>
    /// The item of a footbal field.
    /// </summary>
    public partial class FieldData
    {
        #region Nested Classes

        /// <summary>
        /// Contains the header information of the play.
        /// </summary>
        public partial class Header
        {
            #region "constructors"

            /// <summary>
            /// Comments and category start as empty strings rather than null. A fresh DrillConfig
            /// is attached because Copy calls Config.Copy and needs a non-null Config.
            /// </summary>
            public Header()
            {
                this.sComments = "";
                this.sCategory = "";
                this.Config = new DrillConfig();
            }

            #endregion

            #region "Properties"

            public enFieldRotation PrintRotation { get { return iPrintRotation; } set { iPrintRotation = value; } }

            public int VertPos { get { return iPageVertPos; } set { iPageVertPos = value; } }

            public int HorizPos { get { return iPageHorizPos; } set { iPageHorizPos = value; } }

            public int PrintScale { get { return iPrintScale; } set { iPrintScale = value; } }

            public bool Coloured { get { return bColour; } set { bColour = value; } }

            public string Title { get { return sTitle; } set { sTitle = value; } }

            public string Objective { get { return sObjective; } set { sObjective = value; } }

            public string Comments { get { return sComments; } set { sComments = value; } }

            /// <summary>
            /// The section bounds are plain float stores. Nothing here checks that the width or
            /// height is positive or that the box lies inside the page.
            /// </summary>
            public float SectionLeft { get { return (fSectionLeft); } set { fSectionLeft = value; } }
            
            public float SectionTop { get { return (fSectionTop); } set { fSectionTop = value; } }

            public float SectionWidth { get { return (fSectionWidth); } set { fSectionWidth = value; } }

            public float SectionHeight { get { return (fSectionHeight); } set { fSectionHeight = value; } }

            #endregion

            #region "methods"

            /// <summary>
            /// Returns a copy whose Config is a separate object from Copy(), so changing the copy's
            /// config leaves this header alone. Title, Objective and category are copied as well.
            /// </summary>
            public FieldData.Header Copy()
            {
                // Starts from the default constructor. Its new DrillConfig is replaced at the end
                // by a copy of this header's config.
                FieldData.Header newCopy = new FieldData.Header();
                newCopy.FieldId = this.FieldId;
                newCopy.SportId = this.SportId;
                newCopy.Scale = this.Scale;
                newCopy.Version = this.Version;
                newCopy.Rotation = this.Rotation;
                newCopy.PrintRotation = this.PrintRotation;
                newCopy.PrintScale = this.PrintScale;
                newCopy.VertPos = this.VertPos;
                newCopy.HorizPos = this.HorizPos;
                newCopy.Coloured = this.Coloured;
                newCopy.Comments = this.Comments;
                newCopy.Title = this.Title;
                newCopy.Objective = this.Objective;
                // The category is copied through its field sCategory rather than a property.
                newCopy.sCategory = this.sCategory;
                newCopy.SectionLeft = this.SectionLeft;
                newCopy.SectionTop = this.SectionTop;
                newCopy.SectionWidth = this.SectionWidth;
                newCopy.SectionHeight = this.SectionHeight;
                // This throws if Config has been set to null after construction, because Copy is
                // called on it directly.
                newCopy.Config = this.Config.Copy();
                return (newCopy);
            }

            #endregion
        } // Header

        /// <see cref="Header"></see>
        public class Audit
        {
            #region Constructors

            /// <summary>
            /// The time is the current local time formatted by DateTime.ToString under the current
            /// culture, so the text differs between machines with different culture settings. The
            /// event text starts empty.
            /// </summary>
            public Audit()
            {
                sAuditTime = DateTime.Now.ToString();
                sEventInfo = "";
            }

            /// <summary>
            /// Same stamping as the parameterless constructor, but the event text is taken from the
            /// caller and may be null.
            /// </summary>
            public Audit(string sInfo)
            {
                this.sAuditTime = DateTime.Now.ToString();
                this.sEventInfo = sInfo;
            }

            /// <summary>
            /// The time text is stored exactly as given, with no parsing or check, so any string is
            /// kept.
            /// </summary>
            public Audit(string sTime, string sInfo)
            {
                this.sAuditTime = sTime;
                this.sEventInfo = sInfo;
            }

            #endregion

            #region "Properties"

            private string sAuditTime;
            public string AuditTime { get { return sAuditTime; } set { sAuditTime = value; } }

            private string sEventInfo;
            public string EventInfo { get { return sEventInfo; } set { sEventInfo = value; } }

            #endregion
        } // audit
        #endregion
    }
}
