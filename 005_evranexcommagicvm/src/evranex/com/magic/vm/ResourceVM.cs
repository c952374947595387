using System;
using System.Collections.Generic;
using System.Data.SQLite;
using MvvmFoundation.Wpf;
using evranex.com.magic.config;
using evranex.com.magic.enums;

namespace evranex.com.magic.vm
{
    /// <summary>
    /// The resources list of the filter panel: the user's products of the resource type chosen on the student resources tab.
    /// </summary>
    public class ResourceVM : ObservableObject
    {
        public static ResourceVM Instance { get; } = new ResourceVM();

        /// <summary>
        /// Raised when the list has changed and the view is to show it again.
        /// </summary>
        public static event EventHandler RepopulateResourceView;

        private bool _bExtendedViewVisibility;
        /// <summary>
        /// True while the list is opened out.
        /// </summary>
        public bool ExtendedViewVisibility { get { return _bExtendedViewVisibility; } set { _bExtendedViewVisibility = value; RaisePropertyChanged("ExtendedViewVisibility"); } }

        private List<ResourceItemVM> _lstItems = new List<ResourceItemVM>();
        public List<ResourceItemVM> Items { get { return _lstItems; } private set { _lstItems = value; RaisePropertyChanged("Items"); } }

        /// <summary>
        /// Lists the products of the local database whose ResourceType is objType; with bRepopulateView the view shows the new list.
        /// </summary>
        public void SetResource(ResourceType objType, bool bRepopulateView)
        {
            var lstItems = new List<ResourceItemVM>();
            using (var con = new SQLiteConnection("Data Source=" + Config.DbPath))
            {
                con.Open();
                using (var cmd = new SQLiteCommand("select ProductId, Title from Products where ResourceType = @ResourceType order by Title", con))
                {
                    cmd.Parameters.AddWithValue("@ResourceType", objType.ToString());
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                            lstItems.Add(new ResourceItemVM(Convert.ToString(reader["ProductId"]), Convert.ToString(reader["Title"])));
                    }
                }
            }
            Items = lstItems;
            if (bRepopulateView && RepopulateResourceView != null)
                RepopulateResourceView(this, EventArgs.Empty);
        }

        /// <summary>
        /// Makes objItem the one selected resource.
        /// </summary>
        public void SelectItem(ResourceItemVM objItem)
        {
            foreach (ResourceItemVM objResource in Items)
                objResource.Selected = objResource == objItem;
        }
    }
}
