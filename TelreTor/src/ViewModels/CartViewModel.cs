/*
 * Backs the cart window: it holds the cart items, the selection used for merging and the save-bin
 * fields, and turns button commands into reorder, merge, remove, empty and checkout actions.
 * Whole-list operations go through CartServices and replace CartItems, whose setter also refreshes
 * CartItemsCount. A running count of items flagged SelectedToMerge gates merge, remove and clear.
 * That count is recounted when a CartItemsChangedMessage arrives, which also rebuilds the
 * suggested MergeName. Checkout hands the items to the checkout dialog by message and closes that
 * dialog when CheckoutCompleteMessage comes back.
 */
namespace TelreTor.ViewModels
{
  using System;
  using System.Collections.ObjectModel;
  using System.ComponentModel;
  using System.IO;
  using System.Windows;
  using System.Windows.Input;

  using TelreTor.Commands;
  using TelreTor.Messages;
  using TelreTor.Messages.Cart;
  using TelreTor.Models;
  using TelreTor.Services;
  using TelreTor.Services.Cart;
  using TelreTor.Messages.NumberPicker;

  using global::Models;
  
  using GalaSoft.MvvmLight.Messaging;
  using GalaSoft.MvvmLight.Command;

  public class CartViewModel : INotifyPropertyChanged 
  {
    public Config Config { get; set; }

    private DialogService dialogService;

    //Main Control
    public ICommand cmdMoveUp { get; set; }
    public ICommand cmdMoveDown { get; set; }
    public ICommand cmdMerge { get; set; }
    public ICommand cmdRemove { get; set; }
    public ICommand cmdEmptyCart { get; set; }
    public ICommand cmdSelectAll { get; set; }
    public ICommand cmdClearSelected { get; set; }
    public ICommand cmdCheckout { get; set; } 
    
    
   
    /// <summary>
    /// Backing field for CartItemsCount; it follows the list only when CartItems is replaced as a
    /// whole, not when items are moved inside the same collection.
    /// </summary>
    private int cartItemsCount;

    /// <summary>
    /// Starts as an empty CartItem rather than null, so the move guards' null check passes before
    /// any selection is made, leaving those guards to rest on the index and the count.
    /// </summary>
    private CartItem selectedCartItem = new CartItem();
    public CartItem SelectedCartItem
    {
      get {return selectedCartItem;}
      set
      {
        selectedCartItem = value;
        RaisePropertyChanged("SelectedCartItem");
      }
    }

    private int selectedCartItemIndex = 0;
    public int SelectedCartItemIndex
    {
      get {return selectedCartItemIndex;}
      set
      {
        selectedCartItemIndex = value;
        RaisePropertyChanged("SelectedCartItemIndex");
      }
    }


    private ObservableCollection<CartItem> cartItems = new ObservableCollection<CartItem>();
    public ObservableCollection<CartItem> CartItems
    {
      get {return cartItems;}
      set
      {
        cartItems = value;
        RaisePropertyChanged("CartItems");
        // Set after the swap so the count reflects the new list; the assigned list must not be
        // null, since Count is read right away.
        CartItemsCount = cartItems.Count;
      }
    }

    public int CartItemsCount
    {
      get {return cartItemsCount;}
      set
      {
        cartItemsCount = value;
        RaisePropertyChanged("CartItemsCount");
      }
    }

    private ObservableCollection<string> cartFolderSelectorOptions = new ObservableCollection<string>();

    private string mergeName = "";
    public string MergeName
    {
      get { return mergeName; }
      set
      {
        mergeName = value;
        RaisePropertyChanged("MergeName");
      }
    }

    private string saveBinName = "My Cart";
    private string saveBinLocation = "";
    
    

    public string SaveBinLocation
    {
      get { return saveBinLocation; }
      set
      {
        saveBinLocation = value;
        RaisePropertyChanged("SaveBinLocation");
      }
    }

    public string SaveBinName
    {
      get { return saveBinName; }
      set
      {
        saveBinName = value;
        RaisePropertyChanged("SaveBinName");
      }
    }

    private bool removeWhenMerged = true;    
    public bool RemoveWhenMerged
    {
      get { return removeWhenMerged; }
      set
      {
        removeWhenMerged = value;
        RaisePropertyChanged("RemoveWhenMerged");
      }
    }

    private string strLastUsedSaveBinLocation = "";

    public CartViewModel()
    {
      LoadServices();
      LoadCommands();
      // LoadModels must run before SetControlDefaults, which reads LastUsedSaveBinLocation from
      // the Config loaded here.
      LoadModels();   
      SetControlDefaults();    
    }

    private void LoadServices()
    {
      dialogService = new DialogService();
      // Each handler below runs whenever any sender posts the matching message type to
      // Messenger.Default.
      Messenger.Default.Register<CartViewOpenMessage>(this, OnMessageReceived_LoadCartItems);
      Messenger.Default.Register<CartItemsChangedMessage>(this, OnMessageReceived_CartItemsChanged);
      Messenger.Default.Register<CheckoutCompleteMessage>(this, OnMessageReceived_CheckoutComplete);
    }
    private void LoadCommands()
    {
      cmdMoveUp = new CustomCommand(MoveUpButtonClicked, CanMoveUpButtonClicked);
      cmdMoveDown = new CustomCommand(MoveDownButtonClicked, CanMoveDownButtonClicked);
      cmdMerge = new CustomCommand(MergeButtonClicked, CanMergeButtonClicked);
      cmdRemove = new CustomCommand(RemoveButtonClicked, CanRemoveButtonClicked);
      cmdEmptyCart = new CustomCommand(EmptyCartButtonClicked, CanEmptyCartButtonClicked);
      cmdSelectAll = new CustomCommand(SelectAllButtonClicked, CanSelectAllButtonClicked);
      cmdClearSelected = new CustomCommand(ClearSelectedButtonClicked, CanClearSelectedButtonClicked);     
      cmdCheckout = new CustomCommand(CheckoutButtonClicked, CanCheckoutButtonClicked);
    }

    private void LoadModels()
    {
      ConfigService configService = new ConfigService();
      Config = configService.OpenConfigFromFile_XML();
    }

    private void SetControlDefaults()
    {
      strLastUsedSaveBinLocation = Config.LastUsedSaveBinLocation;
      SaveBinLocation = strLastUsedSaveBinLocation;
    }

    /// <summary>
    /// Moving up needs at least two items and a selection below the top; with three items, index 0
    /// disables it and indices 1 and 2 enable it.
    /// </summary>
    private bool CanMoveUpButtonClicked(object obj)
    {
      if (CartItems.Count > 1 && SelectedCartItem != null && SelectedCartItemIndex > 0)
        return true;
      else
        return false;
    }
    private void MoveUpButtonClicked(object obj)
    {
      Console.Write("Move Up");

      // Repeats the guard's index check so a call at index 0 does nothing; Move(2, 1) on [A,B,C]
      // gives [A,C,B].
      if (selectedCartItemIndex > 0)
        CartItems.Move(selectedCartItemIndex, selectedCartItemIndex - 1);
    }


    

    private bool CanMoveDownButtonClicked(object obj)
    {
      // Moving down needs the selection above the last position; with three items, only indices 0
      // and 1 enable it.
      if (CartItems.Count > 1 && SelectedCartItem != null && SelectedCartItemIndex < CartItems.Count - 1)
        return true;
      else
        return false;
    }
    private void MoveDownButtonClicked(object obj)
    {
      Console.Write("Move Down");

      // Move(0, 1) on [A,B,C] gives [B,A,C].
      if (selectedCartItemIndex < CartItems.Count - 1)
        CartItems.Move(selectedCartItemIndex, selectedCartItemIndex + 1);
    }

    /// <summary>
    /// Number of items flagged SelectedToMerge, set by Select All, Clear Selected and Merge and
    /// recounted from the items when CartItemsChangedMessage arrives; the Merge, Remove and Clear
    /// Selected guards read it.
    /// </summary>
    private int numSelectedCartItems = 0;

    private bool CanMergeButtonClicked(object obj)
    {
      
      // A merge needs at least two flagged items.
      if (numSelectedCartItems > 1)
        return true;
      else
        return false;
    }

    private void MergeButtonClicked(object obj)
    {
      Console.Write("Merge");

      CartServices cartService = new CartServices();

      // CartServices builds the new list from the current items, MergeName and RemoveWhenMerged;
      // assigning through the property notifies the view and refreshes the count.
      CartItems = cartService.CreateMergedSegmentInfo(cartItems, MergeName, RemoveWhenMerged);
      // Zeroed here rather than recounted from the returned list.
      numSelectedCartItems = 0;

      // Asks WPF to re-query command availability at once, so buttons gated on the zeroed counter
      // can update without waiting for the next input event.
      CommandManager.InvalidateRequerySuggested();
    }

    private bool CanSelectAllButtonClicked(object obj)
    {
      if (CartItems.Count > 0)
        return true;
      else
        return false;
    }

    private void SelectAllButtonClicked(object obj)
    {
      foreach (CartItem item in CartItems)
        item.SelectedToMerge = true;

      // Every item is now flagged, so the count equals the list size and MergeName is rebuilt from
      // the first item.
      numSelectedCartItems = CartItems.Count;
      UpdateSaveAsText();
    }

    private bool CanClearSelectedButtonClicked(object obj)
    {
      if (numSelectedCartItems > 0)
        return true;
      else
        return false;
    }

    private void ClearSelectedButtonClicked(object obj)
    {
      foreach (CartItem item in CartItems)
        item.SelectedToMerge = false;

      numSelectedCartItems = 0;
      UpdateSaveAsText();
    }

    private bool CanRemoveButtonClicked(object obj)
    {
      if (numSelectedCartItems > 0)
        return true;
      else
        return false;
    }

    private void RemoveButtonClicked(object obj)
    {
      
      CartServices cartService = new CartServices();
      CartItems = cartService.RemoveSelectedFromList(cartItems);
    }

    private bool CanEmptyCartButtonClicked(object obj)
    {
      if (CartItems.Count > 0)
        return true;
      else
        return false;
    }

    private void EmptyCartButtonClicked(object obj)
    {
      CartServices cartService = new CartServices();
      CartItems = cartService.RemoveAllFromList(cartItems);
    }

    private bool CanCheckoutButtonClicked(object obj)
    {
      if (CartItems.Count > 0)
        return true;
      else
        return false;
    }

    private void CheckoutButtonClicked(object obj)
    {
      // The items are sent between init and show, so any recipient that registers during
      // Init_CheckoutView has them before the dialog appears.
      dialogService.Init_CheckoutView();      

      CartItemsToCheckoutMessage msg = new CartItemsToCheckoutMessage(CartItems);
      Messenger.Default.Send(msg);

      dialogService.ShowDialog_CheckoutView();
    }

    /// <summary>
    /// Builds the suggested merge name from the first flagged item in list order, and only when at
    /// least two items are flagged. The name is reset on each pass, so with fewer than two flagged
    /// items the first pass clears it and returns. With an empty list, the loop never runs and
    /// MergeName keeps its old value.
    /// </summary>
    private void UpdateSaveAsText()
    {
      foreach (CartItem item in CartItems)
      {
        MergeName = "";

        if (numSelectedCartItems < 2)
          return;

        if (item.SelectedToMerge)
        {
          string itemName = item.ItemDisplayName;
          // Backslashes become underscores, then every character invalid in a file name splits the
          // text and the pieces are rejoined with underscores, so Cam 1/2 becomes Cam 1_2.
          itemName = itemName.Replace("\\", "_");
          itemName = string.Join("_", itemName.Split(Path.GetInvalidFileNameChars()));
          
          // Reads the first segment's mark-in as milliseconds, so the item needs at least one
          // segment. For example, 3723004 is 01:02:03.004, formatted as 01_02_03_004, giving Cam
          // 1_2 From 01_02_03_004 Merged.
          MergeName = itemName + " From " + TimeSpan.FromMilliseconds(item.CartItemSegmentInfo[0].ElapsedTimeValue_MarkIn).ToString(@"hh\_mm\_ss\_fff") + " Merged";

          break;
        }
      }
    }


    private void OnMessageReceived_LoadCartItems(CartViewOpenMessage obj)
    { 
      // Takes the list carried by the opening message, which also refreshes CartItemsCount; the
      // selection counter is left as it is.
      CartItems = obj.CartItems;
    }


    /// <summary>
    /// Recounts from the items' own flags rather than relying on the running counter. A remove,
    /// empty or merge sends its new list before CartItems holds it, so that list is counted.
    /// </summary>
    private void OnMessageReceived_CartItemsChanged(CartItemsChangedMessage obj)
    {
      numSelectedCartItems = 0;

      // A message with no list falls back to counting the current CartItems.
      foreach (CartItem item in obj.CartItems ?? CartItems)
      {
        if (item.SelectedToMerge)
          numSelectedCartItems++;
      }

      UpdateSaveAsText();
    }

    private void OnMessageReceived_CheckoutComplete(CheckoutCompleteMessage obj)
    {
      // Closes the checkout dialog opened by CheckoutButtonClicked; CheckoutViewModel sends this
      // message only after a successful save.
      dialogService.CloseDialog_CheckoutView();
    }

    public event PropertyChangedEventHandler PropertyChanged;
    public void RaisePropertyChanged(string propertyName)
    {
      if (PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }

  }
}
