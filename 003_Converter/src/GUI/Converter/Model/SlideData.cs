namespace Converter
{
    /// <summary>
    /// A slide: a local file or folder, or a slide on a CaseCenter server.
    /// </summary>
    public class SlideData
    {
        public string id { get; set; }
        public string name { get; set; }
        private string m_strDisplayName;
        // the name shown in the lists: the slide's name where no other is given
        public string displayname { get { return m_strDisplayName ?? name; } set { m_strDisplayName = value; } }
        public string path { get; set; }
        public string displaypath { get; set; }
        public FileType inputtype { get; set; }
        public CallerApp caller { get; set; }
        public int time_series_index { get; set; }
        public bool? isFolderAdd { get; set; }
        public FolderData parentfolder { get; set; }
        public CaseCenterSlideData ccdata { get; set; }
        public AnnotationData annotationdata { get; set; }

        // CaseCenter server of the slide
        public string servername { get; set; }
        public string username { get; set; }
        public string password { get; set; }
        public bool secureconnection { get; set; }
        public string sessionid { get; set; }
        public int utilization { get; set; }
        public int read { get; set; }
        public int write { get; set; }
        public int save { get; set; }
    }
}
