using System;
using System.Collections.Generic;
using System.Linq;
using MvvmFoundation.Wpf;
using evranex.com.magic.enums;
using evranex.com.utils;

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
            Items = LocalDatabase.Query("select Title from Products where ResourceType = @ResourceType order by Title", "@ResourceType", objType.ToString())
                .Select(objRow => new ResourceItemVM((string)objRow["Title"])).ToList();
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
