/*
 * A file path entry in an address list. It adds to AddressDatabase a flag, set only by the
 * constructor, that records whether the file is marked as existing.
 */
using System.Xml.Serialization;
using GarteTo.DataModel.Localization;
using GarteTo.DataModel.Serialization;


namespace GarteTo.DataModel.UI.Windows.Forms
{
    public class AddressPath : AddressDatabase
    {
        #region Fields

        protected bool isExistsFile;

        #endregion Fields
        #region public constructors

        public AddressPath()
        {
        }
        /// <summary>
        /// AddressAssembly passes true here, and SaveSnapshotStepControl passes false for the
        /// snapshot file it is about to write.
        /// </summary>
        public AddressPath(string path, bool isExistedFile)
            : base(path)
        {
            this.isExistsFile = isExistedFile;
        }

        #endregion public constructors

        #region internal properties

        internal bool IsExistsFile
        {
            get
            {
                return isExistsFile;
            }
        }

        #endregion internal propertied

    }

}
