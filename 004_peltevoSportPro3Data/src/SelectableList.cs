/*
 * Holds ISelectable items as a plain List; its parameterless constructor only calls the base.
 */
using System.Collections.Generic;


namespace peltevo.SportPro3.Data
{
    public class SelectableList : List<peltevo.SportPro3.Data.ISelectable>
    {
        public SelectableList() : base()
        {
            return;
        }
    }
}
