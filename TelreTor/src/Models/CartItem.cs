using System.Collections.ObjectModel;
using System.ComponentModel;
using GalaSoft.MvvmLight.Messaging;
using TelreTor.Messages.Cart;

namespace TelreTor.Models
{
    /// <summary>
    /// One entry of the cart: a file to save, made of one segment, or of several once merged.
    /// </summary>
    public class CartItem : INotifyPropertyChanged
    {
        private string itemDisplayName = "";
        public string ItemDisplayName
        {
            get { return itemDisplayName; }
            set { itemDisplayName = value;
                RaisePropertyChanged("ItemDisplayName"); }
        }

        /// <summary>
        /// The file name to save as, with its four-character extension (".wav").
        /// </summary>
        public string ItemSaveName { get; set; } = "";
        public string ItemSaveBinFileName { get; set; }
        public string ItemSaveBinCompletePath { get; set; }

        /// <summary>
        /// A tick tells the cart to recount its ticked items (CartItemsChangedMessage with no list).
        /// </summary>
        private bool selectedToMerge = false;
        public bool SelectedToMerge
        {
            get { return selectedToMerge; }
            set
            {
                if (value == selectedToMerge) return;
                selectedToMerge = value;
                RaisePropertyChanged("SelectedToMerge");
                Messenger.Default.Send(new CartItemsChangedMessage(null));
            }
        }

        public ObservableCollection<CartItemSegmentInfo> CartItemSegmentInfo { get; set; } = new ObservableCollection<CartItemSegmentInfo>();

        public event PropertyChangedEventHandler PropertyChanged;
        public void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public CartItem() { }

        //copy: the copy owns new segments
        public CartItem(CartItem cartItem)
        {
            itemDisplayName = cartItem.ItemDisplayName;
            ItemSaveName = cartItem.ItemSaveName;
            ItemSaveBinFileName = cartItem.ItemSaveBinFileName;
            ItemSaveBinCompletePath = cartItem.ItemSaveBinCompletePath;
            selectedToMerge = cartItem.SelectedToMerge;
            foreach (CartItemSegmentInfo segment in cartItem.CartItemSegmentInfo)
                CartItemSegmentInfo.Add(new CartItemSegmentInfo(segment));
        }
    }

    /// <summary>
    /// A marked part of a local audio file; the marks are in milliseconds.
    /// </summary>
    public class CartItemSegmentInfo
    {
        public string ItemLocation { get; set; } = "";
        public double ElapsedTimeValue_MarkIn { get; set; }
        public double ElapsedTimeValue_MarkOut { get; set; }

        public CartItemSegmentInfo() { }

        //copy
        public CartItemSegmentInfo(CartItemSegmentInfo cartItemSegmentInfo)
        {
            ItemLocation = cartItemSegmentInfo.ItemLocation;
            ElapsedTimeValue_MarkIn = cartItemSegmentInfo.ElapsedTimeValue_MarkIn;
            ElapsedTimeValue_MarkOut = cartItemSegmentInfo.ElapsedTimeValue_MarkOut;
        }
    }
}
