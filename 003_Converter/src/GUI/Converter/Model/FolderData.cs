using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Converter
{
    /// <summary>
    /// A folder on a CaseCenter server, shown as a node of the server folder trees.
    /// The trees bind Items, IsExpanded and IsSelected, so these raise property changes.
    /// </summary>
    public class FolderData : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private ObservableCollection<FolderData> m_Items = new ObservableCollection<FolderData>();
        private bool m_bIsExpanded;
        private bool m_bIsSelected;

        public string id { get; set; }
        public string name { get; set; }
        public string displayname { get; set; }
        public string description { get; set; }
        public string barcode { get; set; }
        public FolderType type { get; set; }
        public CaseCenterFolderData ccdata { get; set; }
        public int underdelete { get; set; }

        // place in the folder tree
        public string path { get; set; }
        public string serverpath { get; set; }
        public string directorypath { get; set; }
        public FolderData parent { get; set; }
        public List<FolderHierarchy> folderhierarchy { get; set; }
        public ObservableCollection<FolderData> Items { get { return m_Items; } set { m_Items = value; OnPropertyChanged(); } }
        public ObservableCollection<SlideData> Slides { get; set; }
        public bool folderloaded { get; set; }
        public bool slidesloaded { get; set; }
        public bool IsExpanded { get { return m_bIsExpanded; } set { m_bIsExpanded = value; OnPropertyChanged(); } }
        public bool IsSelected { get { return m_bIsSelected; } set { m_bIsSelected = value; OnPropertyChanged(); } }

        // CaseCenter server of the folder and the rights of the user on it
        public string servername { get; set; }
        public string username { get; set; }
        public string password { get; set; }
        public bool secureconnection { get; set; }
        public string sessionid { get; set; }
        public int utilization { get; set; }
        public int read { get; set; }
        public int write { get; set; }
        public int save { get; set; }

        public override string ToString()
        {
            return displayname;
        }
    }
}
