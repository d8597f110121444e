/*
 * Plain data holder for one menu entry: name, parent menu type, path data and enabled flag.
 */
using Utilities.Enums;

namespace Utilities.Models
{
    public class MenuItemModel
    {
        #region Properties

        public string Name { get; set; } = string.Empty;

        public MenuTypes ParentNode { get; set; }

        /// <summary>
        /// Unlike Name, this starts null until assigned.
        /// </summary>
        public string PathData { get; set; }

        public bool IsEnable { get; set; }

        #endregion
    }
}
