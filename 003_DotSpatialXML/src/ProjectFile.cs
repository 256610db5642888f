/*
 * Defines a project version choice and a project class that parses an XML project file and holds a
 * settable map extent.
 */
using System.Xml;

namespace DotSpatial.XML
{
    public enum ProjectVersion
    {
        MapWindow,
        DotSpatial
    };

    public class ProjectFile
    {
        #region Private Variables

        private SerializeExtent _extents;

        #endregion

        #region Public Methods

        public void Open(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            // Clearing the resolver must happen before Load so that loading fetches no external
            // DTDs or entities.
            doc.XmlResolver = null;
            doc.Load(fileName);
        }

        #endregion

        #region Properties

        public SerializeExtent Extents
        {
            get { return _extents; }
            set { _extents = value; }
        }


        #endregion
    }
}
