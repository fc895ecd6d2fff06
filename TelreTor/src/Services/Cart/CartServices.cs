/*
 * Handles the cart of audio items. It merges selected items into one multi-segment item, saves
 * each item's audio to a cart folder, quick-saves a single item, deletes source files and removes
 * items from the list. Saving sends an item with several segments through MergeAudioService and a
 * single-segment item through IsolateAudioService, then hands the produced file to
 * SaveFileService. Methods that change the list build a new collection and broadcast it in a
 * CartItemsChangedMessage through the MVVM Light messenger.
 */
using System;
using System.Collections.ObjectModel;
using TelreTor.Models;
using TelreTor.Services.AudioManipulationServices;
using TelreTor.Services.FileIO;
using GalaSoft.MvvmLight.Messaging;
using System.IO;
using NAudio.Wave;
using static TelreTor.Common.EW_Error;
using TelreTor.Messages.Cart;
using System.Windows;

namespace TelreTor.Services.Cart
{
    public class CartServices 
    {
        #region MemberVariables
        /// <summary>
        /// Status of the last save, send, quick save or delete. Each of those methods resets it to
        /// NoError first.
        /// </summary>
        Error error = Error.NoError;
        #endregion
        #region Constructor
        public CartServices() { }
        #endregion

        /// <summary>
        /// Appends to the list a new item named mergeAs, built from the first item flagged
        /// SelectedToMerge, plus the first segment of every other flagged item. A null list gives
        /// an empty collection. Fewer than two items, or fewer than two flagged, returns the input
        /// unchanged and sends no message.
        /// </summary>
        public ObservableCollection<CartItem> CreateMergedSegmentInfo(ObservableCollection<CartItem> cartItems, string mergeAs, bool removeWhenMerged)
        {
            if (cartItems == null) return new ObservableCollection<CartItem>();
            if (cartItems.Count < 2) return cartItems;

            ObservableCollection<CartItem> list = new ObservableCollection<CartItem>();

            foreach (CartItem cartItem in cartItems)
            {
                if (cartItem.SelectedToMerge) list.Add(cartItem);
            }
            if (list.Count < 2) return cartItems;

            CartItem cartItemSegment = new CartItem(list[0]);
            // Clearing the flag keeps the merged item itself from being dropped by the filter
            // below, which removes every item still flagged when removeWhenMerged is true.
            cartItemSegment.SelectedToMerge = false;
            string extension = "";
            // The save name takes the first segment's extension. Any other extension leaves it
            // empty, so ItemSaveName becomes just mergeAs.
            if (cartItemSegment.CartItemSegmentInfo[0].ItemLocation.EndsWith(".wav")) extension = ".wav";
            else if (cartItemSegment.CartItemSegmentInfo[0].ItemLocation.EndsWith(".mp3")) extension = ".mp3";
            cartItemSegment.ItemDisplayName = mergeAs;
            cartItemSegment.ItemSaveName = mergeAs + extension;

            for (int i = 0; i < list.Count; i++)
            {
                if (i == 0)
                {
                    // Index 0 is skipped because the merged item was constructed from list[0].
                    continue;
                }
                else
                {
                    // Only the first segment of each later item is taken, so an item that was
                    // itself merged adds a single segment.
                    CartItemSegmentInfo cartItemSegmentInfo = new CartItemSegmentInfo(list[i].CartItemSegmentInfo[0]);
                    cartItemSegment.CartItemSegmentInfo.Add(cartItemSegmentInfo);
                }
            }
            // The merged item goes into the caller's own collection before filtering, so the input
            // list grows as well.
            cartItems.Add(cartItemSegment);
            ObservableCollection<CartItem> tempCartItems = new ObservableCollection<CartItem>();
            foreach (CartItem cartItem in cartItems)
            {
                // With removeWhenMerged false every item is kept, including the sources of the
                // merge.
                if (cartItem.SelectedToMerge & removeWhenMerged) continue;
                tempCartItems.Add(cartItem);
            }
            CartItemsChangedMessage cartItemsChangedMessage = new CartItemsChangedMessage(tempCartItems);
            Messenger.Default.Send(cartItemsChangedMessage);
            return tempCartItems;
        }
        /// <summary>
        /// Saves every item into CartLocation\CartName, or into CartLocation alone when CartName is
        /// empty. It returns the first save error and stops there, or NoError when every save
        /// succeeds.
        /// </summary>
        public Error SaveItemsInCart(ObservableCollection<CartItem> cartItems, string CartLocation, string CartName)
        {
            System.Console.WriteLine("Save Cart In Progress");
            error = Error.NoError;
            string path = "";
            string binName = "";

            if (cartItems == null) return Error.No_Items_In_Cart;
            if (CartLocation == null || CartLocation == "") return Error.No_Cart_Location;

            string saveFolder = CartLocation + "\\" + CartName;
            if (CartName == "") saveFolder = CartLocation;

            SaveFileService saveFileService = new SaveFileService();
            IsolateAudioService isolateAudioService = new IsolateAudioService();
            MergeAudioService mergeAudioService = new MergeAudioService();

            foreach (CartItem cartItem in cartItems)
            {
                // A multi-segment item is merged and saved under ItemSaveName. A single-segment
                // item is isolated and named after its mark-in.
                if (cartItem.CartItemSegmentInfo.Count > 1)
                {
                    path = mergeAudioService.MergeAudio(cartItem);
                    cartItem.ItemSaveBinFileName = cartItem.ItemSaveName;
                }
                else
                {
                    path = isolateAudioService.IsolateAudio(cartItem.CartItemSegmentInfo[0]);
                    // The last four characters are taken as the extension, so an ItemSaveName
                    // shorter than four characters throws here.
                    string fileExtension = cartItem.ItemSaveName.Substring(cartItem.ItemSaveName.Length - 4, 4);
                    binName = cartItem.ItemSaveName.Substring(0, cartItem.ItemSaveName.Length - 4);
                    // Example: "News.mp3" with mark-in 3,723,456 ms gives "News From
                    // 01_02_03_456.mp3". The hh field drops whole days, so marks of 24 hours or
                    // more wrap.
                    binName = binName + " From " + TimeSpan.FromMilliseconds((long)cartItem.CartItemSegmentInfo[0].ElapsedTimeValue_MarkIn).ToString(@"hh\_mm\_ss\_fff") + fileExtension;
                    cartItem.ItemSaveBinFileName = binName;
                }
                // This recorded path always has the form CartLocation\CartName\file, even when
                // CartName is empty. EmailService later attaches files from this path.
                cartItem.ItemSaveBinCompletePath = CartLocation + @"\" + CartName + @"\" + cartItem.ItemSaveBinFileName;
                error = saveFileService.Save(path, saveFolder, cartItem.ItemSaveBinFileName);

                if (error != Error.NoError) return error;
            }
            return error;
        }
        public Error SendSelected(ObservableCollection<CartItem> cartItems)
        {
            System.Console.WriteLine("Send In Progress");
            error = Error.NoError;
            return error;
        }
        /// <summary>
        /// Isolates the item's first segment and saves it to the full path SaveAs. The file name of
        /// SaveAs replaces ItemSaveName, and its folder is stored in ItemSaveBinCompletePath.
        /// </summary>
        public Error QuickSaveCartItem(CartItem cartItem, string SaveAs)
        {
            System.Console.WriteLine("Quick Save Cart Item In Progress");
            error = Error.NoError;
            string path = "";
                
            if (cartItem == null) return Error.No_Items_In_Cart;
            // These checks look at the item's names before they are replaced from SaveAs below.
            if (cartItem.ItemSaveBinFileName == null) return Error.No_Cart_Location;
            if (cartItem.ItemSaveName == "") return Error.No_Cart_Name;

            SaveFileService saveFileService = new SaveFileService();
            IsolateAudioService isolateAudioService = new IsolateAudioService();
            MergeAudioService mergeAudioService = new MergeAudioService();

            // Only the first segment is isolated, even for an item holding several segments.
            path = isolateAudioService.IsolateAudio(cartItem.CartItemSegmentInfo[0]);
            cartItem.ItemSaveName = Path.GetFileName(SaveAs);
            cartItem.ItemSaveBinCompletePath = Path.GetDirectoryName(SaveAs);
            error = saveFileService.Save(path, cartItem.ItemSaveBinCompletePath, cartItem.ItemSaveName);
            if (error != Error.NoError) return error;
            return error;
        }
        /// <summary>
        /// Deletes from disk the first segment's source file of every flagged item. The list itself
        /// is left as it is, and NoError is returned whatever DeleteFile does.
        /// </summary>
        public Error DeleteSelected(ObservableCollection<CartItem> cartItems)
        {
            System.Console.WriteLine("Delete In Progress");
            DeleteFileService deleteFileService = new DeleteFileService();
            error = Error.NoError;
            foreach(CartItem cartItem in cartItems)
            {
                if(cartItem.SelectedToMerge)
                {
                    deleteFileService.DeleteFile(cartItem.CartItemSegmentInfo[0].ItemLocation);
                }
            }
            return error;
        }
        /// <summary>
        /// Counts the flagged items and asks for confirmation with singular or plural wording. On
        /// Yes it returns and broadcasts a new list without them. With none flagged, or on No, it
        /// returns the original list and sends nothing.
        /// </summary>
        public ObservableCollection<CartItem> RemoveSelectedFromList(ObservableCollection<CartItem> cartItems)
        {
            int numberToRemove = 0;
            foreach (CartItem cartItem in cartItems)
            {
                if (cartItem.SelectedToMerge) numberToRemove++;
            }
            if (numberToRemove == 0) return cartItems;

            string message = "Are you sure you want to remove " + numberToRemove + " items from your cart?" ;
            if (numberToRemove == 1) message = "Are you sure you want to remove " + numberToRemove + " item from your cart?";
            if (MessageBox.Show(message, "Are You Sure?", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No) return cartItems;

            ObservableCollection<CartItem> tempCartItems = new ObservableCollection<CartItem>();
            foreach (CartItem cartItem in cartItems)
            {
                if (!cartItem.SelectedToMerge)
                {
                    tempCartItems.Add(cartItem);
                }
            }
            CartItemsChangedMessage cartItemsChangedMessage = new CartItemsChangedMessage(tempCartItems);
            Messenger.Default.Send(cartItemsChangedMessage);
            return tempCartItems;
        }
        public ObservableCollection<CartItem> RemoveAllFromList(ObservableCollection<CartItem> cartItems)
        {
            ObservableCollection<CartItem> tempCartItems = new ObservableCollection<CartItem>();
            // An empty cart is returned as it is, with no prompt and no message.
            if (cartItems.Count == 0) return cartItems;

            string message = "Are you sure you want to remove " + cartItems.Count + " items from your cart?";
            if(cartItems.Count == 1) message = "Are you sure you want to remove " + cartItems.Count + " item from your cart?";
            if (MessageBox.Show(message, "Are You Sure?", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No) return cartItems;

            // On Yes an empty new collection is broadcast and returned. The caller's collection is
            // not cleared.
            CartItemsChangedMessage cartItemsChangedMessage = new CartItemsChangedMessage(tempCartItems);
            Messenger.Default.Send(cartItemsChangedMessage);
            return tempCartItems;
        }
    }
}
