/*
 * Code-behind for one product tile, whose ProductViewModel arrives through DataContext and is cast
 * back in nearly every handler. On Loaded it sets up converters, visibility bindings and the
 * thumbnail image. Mouse, pen and keyboard input is then routed to book info, folder opening,
 * download select/pause/resume, archiving or update prompts. The static manipulation flags on
 * ProductsViewModel.Instance and FiltersViewModel.Instance block pen taps while set, and the
 * static events tell listeners elsewhere what to display. The constructor subscribes to a static
 * view-model event, so Dispose must run when a tile is dropped; otherwise the static delegate list
 * keeps the tile alive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using evranex.com.magic.config;
using System.Windows.Controls;
using System.Windows.Input;
using evranex.com.magic.vm;
using System.Linq;
using evranex.com.utils;
using evranex.Properties;
using System.Windows.Media.Animation;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using evranex.com.magic.converter;
using System.Windows.Automation;
using System.Windows.Data;
using evranex.com.magic.enums;

namespace evranex.com.magic.view
{
	/// <summary>
	/// Interaction logic for Product.xaml
	/// </summary>
	public partial class Product : UserControl
	{
		/// <summary>
		/// Created in UserControl_Loaded and kept only so OnForceUpdateValueChanged can switch its
		/// ForceUpdate off; it is null until Loaded has run.
		/// </summary>
		private ForceUpdateVisibilityConverter _objForceUpdateVisibilityConverter;

		/// <summary>
		/// Raised with null sender and null arguments, so a subscriber cannot tell which tile
		/// raised it; for book info the chosen product is handed over through
		/// BookInfoViewModel.Instance before the event fires.
		/// </summary>
		public static event EventHandler DisplayBookInfo;
		public static event EventHandler DisplayFolder;
		public static event EventHandler DisplayFolderNA;

		public Product()
		{
			InitializeComponent();
			// Static subscription, paired with the removal in Dispose.
			ProductViewModel.ForceUpdateValueChanged += OnForceUpdateValueChanged;
		}

		private void Clickable_MouseUp(object sender, MouseButtonEventArgs e)
		{
			// The Border and its Grid both hook this, so the first marks the click handled. A pen
			// tap was already taken by Clickable_StylusUp.
			e.Handled = true;
			if (e.StylusDevice != null)
				return;
			BookInfoOrDownloadOrLaunch();
		}

		/// <summary>
		/// Shared by mouse and pen download input: selects the product unless an animation is
		/// showing, then reveals the pause button and swaps focusability with Resume. Focus briefly
		/// goes to the thumbnail, but it always ends on BtnPauseDownload, even when ShowAnimation
		/// skipped the command.
		/// </summary>
		private void OnDownloadClick()
		{
			var objProductVM = (ProductViewModel)DataContext;
			if (!objProductVM.ShowAnimation)
			{
				objProductVM.SelectProduct.Execute(null);
				Keyboard.Focus(ImgGridThumbNail);
			}

			this.BtnPauseDownload.Visibility = Visibility.Visible;
			BtnPauseDownload.Focusable = true;
			BtnResume.Focusable = false;
			Keyboard.Focus(BtnPauseDownload);
		}
		private void BtnDownload_Click(object sender, RoutedEventArgs e)
		{
			this.OnDownloadClick();

		}

		/// <summary>
		/// Runs the same SelectProduct command that the download button uses, then makes Resume the
		/// focusable one of the pair and moves focus to it, mirroring OnDownloadClick.
		/// </summary>
		private void BtnPauseDownload_Click(object sender, RoutedEventArgs e)
		{
			var objProductVM = (ProductViewModel)DataContext;
			if (!objProductVM.ShowAnimation)
			{
				objProductVM.SelectProduct.Execute(null);
			}

			BtnPauseDownload.Focusable = false;
			BtnResume.Focusable = true;
			Keyboard.Focus(BtnResume);
		}

		private void BtnDownload_StylusUp(object sender, StylusEventArgs e)
		{
			this.OnDownloadClick();
		}

		/// <summary>
		/// A pen lift is ignored while either manipulation flag is true; BookInfoOrDownloadOrLaunch
		/// repeats the check, so this early return only saves the call.
		/// </summary>
		private void Clickable_StylusUp(object sender, StylusEventArgs e)
		{
			if (ProductsViewModel.Instance.ProductsManipulation == true || FiltersViewModel.Instance.FilterManipulation == true)
			{
				return;
			}

			BookInfoOrDownloadOrLaunch();
		}

		/// <summary>
		/// Carries no manipulation check of its own; the one inside BookInfoOrDownloadOrLaunch
		/// still applies.
		/// </summary>
		private void ClickableClicked(object sender, StylusEventArgs e)
		{
			BookInfoOrDownloadOrLaunch();
		}

		/// <summary>
		/// Main tap action, checked in order: manipulation flags, then IsPreProcessing, then the
		/// theme check, then the choice between opening and showing info. Example: a downloaded
		/// THEME whose ProductPath is not "themed" in any letter case goes through CheckTheme;
		/// false shows the failure message and stops, true records completion and falls through to
		/// Thumbnailclicked or ShowBookInfo.
		/// </summary>
		private void BookInfoOrDownloadOrLaunch()
		{
			try
			{
				if (ProductsViewModel.Instance.ProductsManipulation == true || FiltersViewModel.Instance.FilterManipulation == true)
				{
					return;
				}

				var objProductVM = (ProductViewModel)DataContext;
				if (objProductVM.IsPreProcessing)
				{
					return;
				}

				try
				{
					if (objProductVM.IsDownloaded && objProductVM.Type == ProductType.THEME && !objProductVM.ProductPath.ToLower().Equals("themed"))
					{
						if (objProductVM.CheckTheme() == false)
						{
							CommonUtil.ShowMessage(evranex.Properties.Resources.UNSUCCESSFUL_DOWNLOAD_MSG);
							return;
						}
						objProductVM.UpdateThemeDownloadCompleteStatus();
					}
				}
				catch
				{
					// A check or move that throws fails the theme as well.
					CommonUtil.ShowMessage(evranex.Properties.Resources.UNSUCCESSFUL_DOWNLOAD_MSG);
					return;
				}

				// Extracted products and folders open through Thumbnailclicked; anything else,
				// such as a product not yet downloaded or not yet extracted, shows the book info
				// panel.
				if ((objProductVM.IsProductExtracted) || (objProductVM.Type == ProductType.FOLDER))
				{
					Thumbnailclicked();
				}
				else
				{
					ShowBookInfo();

				}
			}
			catch (Exception ex)
			{
				HandleException.ExceptionLogging(Config.LogFile, "Product ==> BookInfoOrDownloadOrLaunch() ::: " + ex.Message, ex.StackTrace, Config.WriteLog);
				// The message resource carries a {{supportmail}} placeholder that is filled from
				// Config before display.
				CommonUtil.ShowMessage(evranex.Properties.Resources.UNEXPECTED_ERROR_OTHERS.Replace("{{supportmail}}", Config.SupportEmail));
			}

		}

		/// <summary>
		/// For a folder it raises DisplayFolder, then raises DisplayFolderNA as well when no
		/// product in the shared list has Parent equal to this ID. Example: folder ID 7 with no
		/// child whose Parent is 7 fires both events in that order. With a null product list only
		/// DisplayFolder fires. Every type then runs SelectProduct unless an animation is showing.
		/// </summary>
		private void Thumbnailclicked()
		{
			var objProductVM = (ProductViewModel)DataContext;
			Keyboard.Focus(ImgGridThumbNail);

			// The string compare matches the enum member name, so it selects the same case as
			// ProductType.FOLDER.
			if (objProductVM.Type.ToString() == "FOLDER")
			{
				if (DisplayFolder != null)
				{
					DisplayFolder(null, null);
				}

				if (ProductsViewModel.Instance.Products != null)
				{
					// Taken as a list snapshot before filtering by Parent.
					List<ProductViewModel> lstProducts = ProductsViewModel.Instance.Products.ToList();
					IEnumerable<ProductViewModel> childProducts = lstProducts.Where(p => p.Parent == objProductVM.ID);

					if (childProducts == null || childProducts.Count() == 0)
					{
						if (DisplayFolderNA != null)
						{
							DisplayFolderNA(null, null);
						}
					}
				}
			}

			if (!objProductVM.ShowAnimation)
			{
				objProductVM.SelectProduct.Execute(null);
			}
		}

		private void Clickable_StylusDown(object sender, StylusEventArgs e)
		{
		}

		/// <summary>
		/// Needs both manipulation flags clear and a successful PingNetwork; otherwise it shows the
		/// no-internet message and stops. The product ID is passed as the command parameter.
		/// </summary>
		private void BtnInkPad_StylusUp(object sender, StylusEventArgs e)
		{

			if (ProductsViewModel.Instance.ProductsManipulation == true || FiltersViewModel.Instance.FilterManipulation == true)
			{
				return;
			}
			bool pingResult = MainViewModel.Instance.PingNetwork();
			if (!pingResult)
			{
				CommonUtil.ShowMessage(evranex.Properties.Resources.INTERNET_UNAVAILABLE);
				return;
			}
			var objProductVM = (ProductViewModel)DataContext;

			if (!objProductVM.ShowAnimation)
			{
				objProductVM.InkPadClick.Execute(objProductVM.ID);
			}
		}

		private void BtnInkPad_StylusDown(object sender, StylusDownEventArgs e)
		{
			// Clears only the product manipulation flag, not the filter one, so the StylusUp that
			// follows on this button is not stopped by a leftover product flag.
			ProductsViewModel.Instance.ProductsManipulation = false;
		}

		/// <summary>
		/// Any exception here, for example FileStream throwing when the thumbnail file is missing,
		/// collapses the tile and sets AllowVisibilityChange false. Bindings and values set before
		/// the failing step stay in place.
		/// </summary>
		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			var objProductVM = (ProductViewModel)DataContext;
			try
			{
				// Configured as true to Visible and false to Collapsed; most bindings below reuse
				// this converter.
				var visibilityConverter = (BoolToVisibilityConverter)this.Resources["BoolToVisibilityConverter"];
				visibilityConverter.Value_False = Visibility.Collapsed;
				visibilityConverter.Value_True = Visibility.Visible;

				var inversebooleanConverter = (InverseBooleanConverter)this.Resources["InverseBooleanConverter"];
				var invbooltoVisibilityConverter = (BoolToVisibilityConverter)this.Resources["InverseBoolToVisibilityConverter"];
				var intvaltoVisibilityConverter = (IntValueToVisibilityConverter)this.Resources["IntValueToVisibilityConverter"];
				BtnPauseDownload.SetValue(AutomationProperties.NameProperty, "Cancel Download");

				// Every branch hides BtnInkPad. SUPERVISOR and the default case bind BtnArchive to
				// ProductMenuVisibility, while TESTER leaves BtnArchive as the XAML declares it.
				switch (LoginVM.Instance.UserInfo.Type)
				{
					case UserType.SUPERVISOR:
						BtnInkPad.Visibility = Visibility.Hidden;
						BtnArchive.SetBinding(UIElement.VisibilityProperty, CommonUtil.GetBinding("ProductMenuVisibility", visibilityConverter, objProductVM, PropertyType.UIValueTwoWay));
						break;
					case UserType.TESTER:
						BtnInkPad.Visibility = Visibility.Hidden;
						break;
					default:
						BtnInkPad.Visibility = Visibility.Hidden;
						BtnArchive.SetBinding(UIElement.VisibilityProperty, CommonUtil.GetBinding("ProductMenuVisibility", visibilityConverter, objProductVM, PropertyType.UIValueTwoWay));
						break;
				}

				Clickable.Width = 145;
				Clickable.Height = 187;

				ImgContainer.Width = 136;
				ImgContainer.Height = 176;

				var downloadBtnConverter = new IntValueToVisibilityConverter();
				// A new converter instance just for the download button, so its settings do not
				// touch the shared IntValueToVisibilityConverter resource.
				downloadBtnConverter.SetValues("-1", true);
				BtnDownload.SetBinding(UIElement.VisibilityProperty, CommonUtil.GetBinding("DownloadedPercentage", downloadBtnConverter, objProductVM, PropertyType.UIValueTwoWay));

				// Kept in _objForceUpdateVisibilityConverter and seeded from the view model's
				// ForceUpdate at load time.
				var ForceUpdateMsgConverter = new ForceUpdateVisibilityConverter();
				ForceUpdateMsgConverter.SetValues("-1", true);
				ForceUpdateMsgConverter.ForceUpdate = objProductVM.ForceUpdate;
				LblForceUpdate.Content = evranex.Properties.Resources.UPDATE_CONTENT_TEXT.ToUpper();
				LblOptionalUpdate.Content = evranex.Properties.Resources.UPDATE_CONTENT_TEXT.ToUpper();
				_objForceUpdateVisibilityConverter = ForceUpdateMsgConverter;
				// This shared resource converter feeds Resume visibility, Resume focusability and
				// the circular progress bar, so changing its "-1,100" setting changes all three
				// together.
				intvaltoVisibilityConverter.SetValues("-1,100", false);
				BtnResume.SetBinding(UIElement.VisibilityProperty, CommonUtil.GetBinding("DownloadedPercentage", intvaltoVisibilityConverter, objProductVM, PropertyType.UIValueTwoWay));
				BtnResume.SetBinding(UIElement.FocusableProperty, CommonUtil.GetBinding("DownloadedPercentage", intvaltoVisibilityConverter, objProductVM, PropertyType.Focusable));

				ImgGridThumbNailSelect.Source = this.Resources["SelectDownloadedProduct"] as BitmapImage;
				ImgGridThumbNailSelect.SetBinding(UIElement.VisibilityProperty, CommonUtil.GetBinding("Selected", visibilityConverter, objProductVM, PropertyType.UIValueTwoWay));

				ListThumbnailTitle.Text = objProductVM.Name;
				ListThumbnailTitle.ToolTip = "Book Title:" + objProductVM.Name;

				if (String.IsNullOrEmpty(objProductVM.Author))
				{
					TxtAuthor.Visibility = Visibility.Hidden;
				}
				else
				{
					TxtAuthor.Text = evranex.Properties.Resources.BY_AUTHOR + " " + objProductVM.Author;
				}

				// Names of the four view-model properties combined by DownloadInfoConverter into
				// the percentage text; none has its own converter.
				var percentConverter = new List<KeyValuePair<string, IValueConverter>>();
				percentConverter.Add(new KeyValuePair<string, IValueConverter>("DownloadedPercentage", null));
				percentConverter.Add(new KeyValuePair<string, IValueConverter>("IsDownloading", null));
				percentConverter.Add(new KeyValuePair<string, IValueConverter>("IsDownloaded", null));
				percentConverter.Add(new KeyValuePair<string, IValueConverter>("IsPaused", null));

				ImgGridThumbNail.Width = 136;
				ImgGridThumbNail.Height = 176;

				string thumbpath = String.Empty;

				// Only folder tiles show the folder label, and it gets tab index 14.
				if (objProductVM.Type == ProductType.FOLDER)
				{
					this.FolderText.Visibility = Visibility.Visible;
					folderLabel.SetValue(KeyboardNavigation.TabIndexProperty, 14);
					FolderText.ToolTip = "Open Folder";
					FolderText.Focusable = true;
				}

				// URL and FILE products and launch type "sso tile" (any letter case) get the link
				// grid.
				if (objProductVM.Type == ProductType.URL || objProductVM.Type == ProductType.FILE || (objProductVM.LaunchToolType.ToLower()).Equals("sso tile"))
				{
					LinkGrid.Visibility = Visibility.Visible;
					LinkGrid.Focusable = true;
				}
				// The same set plus folders hide the info and download buttons; the footer is
				// shown in both branches.
				if (objProductVM.Type == ProductType.FOLDER || objProductVM.Type == ProductType.URL || objProductVM.Type == ProductType.FILE || (objProductVM.LaunchToolType.ToLower()).Equals("sso tile"))
				{
					ProductFooterGrid.Visibility = Visibility.Visible;
					LinkText.SetValue(KeyboardNavigation.TabIndexProperty, 14);
					BookInfobtn.Visibility = Visibility.Hidden;
					BtnDownload.Visibility = Visibility.Hidden;
				}
				else
				{
					ProductFooterGrid.Visibility = Visibility.Visible;
				}



				// Example: ID 123 gives GridThumbnailPath followed by "123.png". OnLoad decodes
				// the whole image during EndInit, so the stream can close at the end of the using
				// block without leaving the file open.
				thumbpath = Config.GridThumbnailPath + objProductVM.ID + CommonUtil.ConcatenateString(".", "png");
				var thumbnailImage = new BitmapImage();
				using (var stream = new FileStream(thumbpath, FileMode.Open, FileAccess.Read, FileShare.Read))
				{
					thumbnailImage.BeginInit();
					thumbnailImage.CacheOption = BitmapCacheOption.OnLoad;
					thumbnailImage.StreamSource = stream;
					thumbnailImage.EndInit();
				}
				ImgGridThumbNail.Source = thumbnailImage;
				viewAnimation.SetBinding(UIElement.VisibilityProperty, CommonUtil.GetBinding("ShowAnimation", visibilityConverter, objProductVM, PropertyType.UIValueTwoWay));

				// "pss" and "pssx" differ only in the button text; both show the external grid and
				// take BtnArchive and BookInfobtn out of keyboard focus.
				if (objProductVM.LaunchToolType.ToLower().Equals("pss"))
				{
					BtnPss_x.Content = evranex.Properties.Resources.PSS_CONTENT_PASSWORD_SETUP_TEXT;
					GrdExternal.Visibility = Visibility.Visible;
					BtnArchive.Focusable = false;
					BookInfobtn.Focusable = false;
					BookInfobtn.FocusVisualStyle = null;
				}
				else if (objProductVM.LaunchToolType.ToLower().Equals("pssx"))
				{
					BtnPss_x.Content = evranex.Properties.Resources.PSSX_CONTENT_PASSWORD_SETUP_TEXT;
					GrdExternal.Visibility = Visibility.Visible;
					BtnArchive.Focusable = false;
					BookInfobtn.Focusable = false;
					BookInfobtn.FocusVisualStyle = null;
				}

				// Loaded can run again for this instance, so the handler is removed before it is added.
				ProductViewModel.Download_Completed -= ProductViewModel_Download_Completed;
				ProductViewModel.Download_Completed += ProductViewModel_Download_Completed;
				GrdPauseDownload.SetBinding(UIElement.VisibilityProperty, CommonUtil.GetBinding("IsDownloading", visibilityConverter, objProductVM, PropertyType.UIValueTwoWay));

				ImgPausePreProcessing.SetBinding(UIElement.VisibilityProperty, CommonUtil.GetBinding("IsPreProcessing", visibilityConverter, objProductVM, PropertyType.UIValueTwoWay));

				ImgPausePreProcessing.SetBinding(UIElement.VisibilityProperty, CommonUtil.GetBinding("IsPreProcessing", visibilityConverter, objProductVM, PropertyType.UIValueTwoWay));
				ProductCircularProgressbar.SetBinding(UIElement.VisibilityProperty, CommonUtil.GetBinding("DownloadedPercentage", intvaltoVisibilityConverter, objProductVM, PropertyType.UIValueTwoWay));

				LblPercentage.SetBinding(TextBlock.TextProperty, CommonUtil.GetMultiBinding(percentConverter, this.Resources["DownloadInfoConverter"] as DownloadInfoConverter, objProductVM, PropertyType.UIValueOneWay));

				// Bound to the shared ProductsViewModel.Instance rather than this tile's view
				// model, so one setting shows or hides title and author on every tile.
				wpTitleAuthor.SetBinding(UIElement.VisibilityProperty, CommonUtil.GetBinding("TitleAuthorVisibility", visibilityConverter, ProductsViewModel.Instance, PropertyType.Focusable));

				// Maps false to Hidden, so the expiry text keeps its layout space when it is not
				// shown, unlike the Collapsed mapping above.
				var boolToVisibility = new BoolToVisibilityConverter();
				boolToVisibility.Value_False = Visibility.Hidden;
				boolToVisibility.Value_True = Visibility.Visible;

				TxtProductExpiry.SetBinding(TextBlock.TextProperty, CommonUtil.GetBinding("ExpiryPeriod", null, objProductVM, PropertyType.UIValueOneWay));
				TxtProductExpiry.SetBinding(UIElement.VisibilityProperty, CommonUtil.GetBinding("ExpiryPeriodVisibility", boolToVisibility, objProductVM, PropertyType.UIValueOneWay));
			}
			catch (Exception ex)
			{
				objProductVM.Visible = Visibility.Collapsed;
				objProductVM.AllowVisibilityChange = false;
			}
		}

		void ProductViewModel_Download_Completed(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Skipped while either manipulation flag is set or an animation is showing.
		/// </summary>
		private void BtnPss_x_StylusUp(object sender, StylusEventArgs e)
		{
			if (ProductsViewModel.Instance.ProductsManipulation == true || FiltersViewModel.Instance.FilterManipulation == true)
			{
				return;
			}
			var objProductVM = (ProductViewModel)DataContext;
			if (!objProductVM.ShowAnimation)
			{
				objProductVM.PssUpdatePswdClick.Execute(null);
			}
		}

		private void BtnArchive_StylusUp(object sender, StylusEventArgs e)
		{
			ArchiveProduct();
		}

		/// <summary>
		/// After the archive prompt, focus returns to the thumbnail and the hover zoom is reset.
		/// </summary>
		private void BtnArchive_Click(object sender, RoutedEventArgs e)
		{
			ArchiveProduct();
			Keyboard.Focus(ImgGridThumbNail);
			removeAnimation();
		}

		/// <summary>
		/// Refused with a message when the user type string is LEARNER, IND_LEARNER or IND_USER and
		/// the matching Config permission is false; other user types are not checked. A product
		/// already archiving is ignored. The archive call and the deselect happen only inside the
		/// action passed to the OKCancel prompt.
		/// </summary>
		private void ArchiveProduct()
		{
			if (Config.AllowLearnerToArchive == false && LoginVM.Instance.UserTypeInJSON.Equals("LEARNER") || (Config.AllowIndLearnerToArchive == false && (LoginVM.Instance.UserTypeInJSON.Equals("IND_LEARNER"))) || (Config.AllowIndUserToArchive == false && (LoginVM.Instance.UserTypeInJSON.Equals("IND_USER"))))
			{
				CommonUtil.ShowMessage(evranex.Properties.Resources.ARCHIVE_PERMISSION_MSG);
				return;
			}

			var objProductVM = (ProductViewModel)DataContext;
			if (objProductVM.Archiving)
			{
				return;
			}

			Action confirmAction = delegate
			{
				ArchiveVM.Instance.ArchiveProduct(objProductVM);
				objProductVM.Selected = false;
			};
			CommonUtil.ShowMessage(evranex.Properties.Resources.ARCHIVE_MSG_TEXT, MessageBoxButton.OKCancel, confirmAction);
		}

		/// <summary>
		/// Caps the title at 30 px on the first size change only, because the handler removes
		/// itself. Example: a title that wraps to 45 px is set to 30.
		/// </summary>
		private void ListThumbnailTitle_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			if (ListThumbnailTitle.ActualHeight > 30)
				ListThumbnailTitle.Height = 30;
			ListThumbnailTitle.SizeChanged -= ListThumbnailTitle_SizeChanged;
		}

		#region Force Update and Optional Update

		/// <summary>
		/// The event is static, so one signal makes every live tile clear ForceUpdate on its own
		/// converter, whichever product raised it.
		/// </summary>
		private void OnForceUpdateValueChanged(object sender, EventArgs e)
		{
			if (this._objForceUpdateVisibilityConverter != null)
			{
				this._objForceUpdateVisibilityConverter.ForceUpdate = false;
			}
		}

		/// <summary>
		/// Does nothing while the product is archiving. Outside THEME_UI and with no animation
		/// showing it asks Yes/No: Yes pings the network and runs UpgradeProduct, No runs
		/// SelectProduct. In THEME_UI it selects directly. With an animation showing outside
		/// THEME_UI nothing happens.
		/// </summary>
		private void OptionalUpdate()
		{
			var objProductViewModel = (ProductViewModel)DataContext;
			if (objProductViewModel.Archiving)
			{
				objProductViewModel = null;
				return;
			}
			Action upgradeAction = delegate
			{
				bool pingResult = MainViewModel.Instance.PingNetwork();
				if (!pingResult)
				{
					CommonUtil.ShowMessage(evranex.Properties.Resources.INTERNET_UNAVAILABLE);
					objProductViewModel = null;
					return;
				}

				objProductViewModel.UpgradeProduct.Execute(null);
			};

			Action notNow = delegate
			{

				objProductViewModel.SelectProduct.Execute(null);
			};

			if (!objProductViewModel.ShowAnimation && ProductsViewModel.Instance.Mode != ProductMode.THEME_UI)
			{
				System.Windows.Forms.MessageBoxManager.Yes = evranex.Properties.Resources.UPDATE_CONTENT_TEXT;
				System.Windows.Forms.MessageBoxManager.No = evranex.Properties.Resources.NOT_NOW_CONTENT_TEXT;
				// Register and Unregister bracket the ShowMessage call, so the relabelled Yes and
				// No buttons apply to this dialog; the labels are set before registering.
				System.Windows.Forms.MessageBoxManager.Register();
				CommonUtil.ShowMessage(evranex.Properties.Resources.OPTIONAL_UPDATE_CONTENT_MSG, MessageBoxButton.YesNo, upgradeAction, notNow);
				System.Windows.Forms.MessageBoxManager.Unregister();
			}
			else if (ProductsViewModel.Instance.Mode == ProductMode.THEME_UI)
			{
				objProductViewModel.SelectProduct.Execute(null);
			}

			objProductViewModel = null;
		}

		/// <summary>
		/// Same gates as OptionalUpdate, but with an OK/Cancel prompt whose OK is relabelled: OK
		/// pings the network and then runs SelectProduct, while Cancel has no action.
		/// </summary>
		private void ForceUpdate()
		{
			var objProductViewModel = (ProductViewModel)DataContext;
			if (objProductViewModel.Archiving)
			{
				objProductViewModel = null;
				return;
			}
			Action updateAction = delegate
			{
				bool pingResult = MainViewModel.Instance.PingNetwork();
				if (!pingResult)
				{
					CommonUtil.ShowMessage(evranex.Properties.Resources.INTERNET_UNAVAILABLE);
					objProductViewModel = null;
					return;
				}

				objProductViewModel.SelectProduct.Execute(null);
			};

			if (!objProductViewModel.ShowAnimation && ProductsViewModel.Instance.Mode != ProductMode.THEME_UI)
			{
				System.Windows.Forms.MessageBoxManager.OK = evranex.Properties.Resources.UPDATE_CONTENT_TEXT;
				System.Windows.Forms.MessageBoxManager.Register();
				CommonUtil.ShowMessage(evranex.Properties.Resources.OPTIONAL_UPDATE_CONTENT_MSG, MessageBoxButton.OKCancel, updateAction, null);
				System.Windows.Forms.MessageBoxManager.Unregister();
			}
			else if (ProductsViewModel.Instance.Mode == ProductMode.THEME_UI)
			{
				objProductViewModel.SelectProduct.Execute(null);
			}

			objProductViewModel = null;

		}

		// The update overlays mark their events handled so they do not bubble on to the tile's
		// Clickable handlers; a pen tap's promoted mouse event is left to the StylusUp handler.
		private void GrdOptionalUpdate_MouseUp(object sender, MouseButtonEventArgs e)
		{
			e.Handled = true;
			if (e.StylusDevice != null)
				return;
			OptionalUpdate();
		}

		/// <summary>
		/// Marked handled like the MouseUp version; the pen path calls OptionalUpdate without the
		/// StylusDevice test.
		/// </summary>
		private void GrdOptionalUpdate_StylusUp(object sender, StylusEventArgs e)
		{
			e.Handled = true;
			OptionalUpdate();
		}

		private void GrdForceUpdate_MouseUp(object sender, MouseButtonEventArgs e)
		{
			e.Handled = true;
			if (e.StylusDevice != null)
				return;
			ForceUpdate();
		}

		private void GrdForceUpdate_StylusUp(object sender, StylusEventArgs e)
		{
			e.Handled = true;
			ForceUpdate();
		}
		#endregion

		private void BtnInfo_Click(object sender, RoutedEventArgs e)
		{
			ShowBookInfo();
		}

		private void BtnInfo_StylusUp(object sender, StylusEventArgs e)
		{
			ShowBookInfo();
		}

		/// <summary>
		/// Returns while either manipulation flag is set. The view model is copied into
		/// BookInfoViewModel only when DisplayBookInfo has a subscriber, and the event is raised
		/// only in that case too.
		/// </summary>
		public void ShowBookInfo()
		{
			if (ProductsViewModel.Instance.ProductsManipulation == true || FiltersViewModel.Instance.FilterManipulation == true)
			{
				return;
			}
			ShelfView objshelfview = new ShelfView();
			objshelfview.deselect_Lib();

			EventHandler handler = DisplayBookInfo;
			if (handler != null)
			{
				var objProductVM = (ProductViewModel)DataContext;
				if (objProductVM != null)
				{
					BookInfoViewModel.Instance.InitiateValues(objProductVM);
				}
				handler(null, null);
			}
		}

		/// <summary>
		/// Removes the static subscriptions so static delegate lists no longer reference this tile,
		/// clears bindings, detaches the pen handlers and then nulls DataContext. Handlers that
		/// cast DataContext afterwards get null.
		/// </summary>
		public void Dispose()
		{
			ProductViewModel.ForceUpdateValueChanged -= OnForceUpdateValueChanged;
			ListThumbnailTitle.SizeChanged -= ListThumbnailTitle_SizeChanged;
			ProductViewModel.Download_Completed -= ProductViewModel_Download_Completed;

			BindingOperations.ClearAllBindings(BtnArchive);
			BindingOperations.ClearAllBindings(BtnDownload);
			BindingOperations.ClearAllBindings(BtnFavorite);
			BindingOperations.ClearAllBindings(BtnPauseDownload);
			BindingOperations.ClearAllBindings(BtnArchive);
			BindingOperations.ClearAllBindings(ProductCircularProgressbar);
			BindingOperations.ClearAllBindings(BtnInkPad);
			BindingOperations.ClearAllBindings(ImgGridThumbNailSelect);
			BindingOperations.ClearAllBindings(viewAnimation);

			BindingOperations.ClearAllBindings(this);
			Clickable.StylusDown -= Clickable_StylusDown;
			Clickable.StylusUp -= Clickable_StylusUp;
			BtnInkPad.StylusDown -= BtnInkPad_StylusDown;
			BtnInkPad.StylusUp -= BtnInkPad_StylusUp;

			this.DataContext = null;
		}

		private void GridShelf_MouseEnter(object sender, MouseEventArgs e)
		{
			var objProductVM = (ProductViewModel)DataContext;
			if (objProductVM != null)
			{
				GridShelf.ToolTip = "Book Title " + objProductVM.Name;
			}
		}

		private void GridShelf_MouseLeave(object sender, MouseEventArgs e)
		{
			var objProductVM = (ProductViewModel)DataContext;
			if (objProductVM != null)
			{
				GridShelf.ToolTip = "Book Title " + objProductVM.Name;
			}
		}

		private void GridThumbnailBorder_MouseEnter(object sender, MouseEventArgs e)
		{
			var objProductVM = (ProductViewModel)DataContext;
			if (objProductVM.IsDownloaded && !objProductVM.IsPreProcessing && objProductVM.IsProductExtracted)
				return;

			if (objProductVM.IsDownloading)
			{
			}
		}

		/// <summary>
		/// While downloading, the tooltip shows progress, e.g. "Downloading: 42%"; otherwise the
		/// tile zooms and shows its title.
		/// </summary>
		private void Grid_MouseEnter(object sender, MouseEventArgs e)
		{
			var objProductVM = (ProductViewModel)DataContext;
			if (objProductVM != null)
			{
				if (objProductVM.IsDownloading)
				{
					Clickable.ToolTip = "Downloading: " + objProductVM.DownloadedPercentage + "%";
				}
				else
				{
					addanimation();
					Clickable.ToolTip = "Book Title " + objProductVM.Name;
				}

			}
		}

		private void Clickable_MouseLeave(object sender, MouseEventArgs e)
		{
			removeAnimation();
		}

		/// <summary>
		/// Zooms only tiles that are ready (downloaded, not preprocessing, extracted) or that have
		/// a pending forced or optional update. Scaling goes from 1 to 1.05 over 0.4 s around the
		/// image centre. One clock drives both axes so they stay equal: a 136 x 176 image is
		/// centred at (68, 88) and grows to about 142.8 x 184.8.
		/// </summary>
		public void addanimation()
		{
			var objProductVM = (ProductViewModel)DataContext;
			if (objProductVM != null)
			{
				GridThumbnailBorder.ToolTip = "Book Title " + objProductVM.Name;
				if ((objProductVM.IsDownloaded && !objProductVM.IsPreProcessing && objProductVM.IsProductExtracted) || objProductVM.ForceUpdate || objProductVM.OptionalUpdate)
				{
					foc.Visibility = Visibility.Visible;
					var doubleAnimation = new DoubleAnimation(1, 1.05, new Duration(TimeSpan.FromSeconds(0.4)));

					var scaleTransform = new ScaleTransform();
					// A fresh transform replaces any earlier one, so repeated calls never stack
					// scales.
					ImgGridThumbNail.RenderTransform = scaleTransform;
					scaleTransform.CenterX = ImgGridThumbNail.ActualWidth / 2;
					scaleTransform.CenterY = ImgGridThumbNail.ActualHeight / 2;
					var clock = doubleAnimation.CreateClock();
					scaleTransform.ApplyAnimationClock(ScaleTransform.ScaleXProperty, clock);
					scaleTransform.ApplyAnimationClock(ScaleTransform.ScaleYProperty, clock);

				}
			}
		}

		/// <summary>
		/// Same eligibility test as addanimation. A new transform with a 1-to-1 animation puts the
		/// image back to normal size at once instead of shrinking it gradually, and the focus
		/// marker is hidden.
		/// </summary>
		public void removeAnimation()
		{
			var objProductVM = (ProductViewModel)DataContext;
			if (objProductVM != null)
			{
				GridThumbnailBorder.ToolTip = "Book Title " + objProductVM.Name;
				if ((objProductVM.IsDownloaded && !objProductVM.IsPreProcessing && objProductVM.IsProductExtracted) || objProductVM.ForceUpdate || objProductVM.OptionalUpdate)
				{
					foc.Visibility = Visibility.Hidden;
					var doubleAnimation = new DoubleAnimation(1, 1, new Duration(TimeSpan.FromSeconds(0.6)));

					var scaleTransform = new ScaleTransform();
					ImgGridThumbNail.RenderTransform = scaleTransform;
					scaleTransform.CenterX = 0;
					scaleTransform.CenterY = 0;
					var clock = doubleAnimation.CreateClock();
					scaleTransform.ApplyAnimationClock(ScaleTransform.ScaleXProperty, clock);
					scaleTransform.ApplyAnimationClock(ScaleTransform.ScaleYProperty, clock);


				}
			}
		}
		/// <summary>
		/// Return and Space call Thumbnailclicked directly, bypassing the manipulation,
		/// preprocessing and theme checks that ImgGridThumbNail_KeyDown applies through
		/// BookInfoOrDownloadOrLaunch.
		/// </summary>
		private void Clickable_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Return || e.Key == Key.Space)
				Thumbnailclicked();
		}

		private void Clickable_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			addanimation();
		}

		private void Clickable_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			removeAnimation();
		}

		private void Label_MouseUp(object sender, MouseButtonEventArgs e)
		{
			Thumbnailclicked();
		}

		private void Label_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Return || e.Key == Key.Space)
				Thumbnailclicked();
		}

		private void folderLabel_MouseUp(object sender, MouseButtonEventArgs e)
		{
			Thumbnailclicked();
		}


		private void folderLabel_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Return || e.Key == Key.Space)
				Thumbnailclicked();
		}

		/// <summary>
		/// Once the download has finished, focus leaving the pause button is sent back to the
		/// thumbnail.
		/// </summary>
		private void BtnPauseDownload_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			var objProductVM = (ProductViewModel)DataContext;
			if (objProductVM != null)
			{
				if (objProductVM.IsDownloaded)
				{
					Keyboard.Focus(ImgGridThumbNail);
				}
			}
		}


		/// <summary>
		/// Builds the screen-reader help text from title, author and progress; a negative
		/// DownloadedPercentage is spoken as 0, e.g. -1 produces "...0Percentage Downloaded".
		/// </summary>
		private void ImgGridThumbNail_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{

			var objProductVM = (ProductViewModel)DataContext;
			if (objProductVM != null)
			{
				if (objProductVM.IsProductExtracted)
				{
					AutomationProperties.SetHelpText(ImgGridThumbNail, "Book Title" + objProductVM.Name + "Authored By" + objProductVM.Author + "Download Completed");
				}
				else
				{
					if (objProductVM.DownloadedPercentage < 0)
					{
						AutomationProperties.SetHelpText(ImgGridThumbNail, "Book Title" + objProductVM.Name + "Authored By" + objProductVM.Author + 0 + "Percentage Downloaded");
					}
					else
					{
						AutomationProperties.SetHelpText(ImgGridThumbNail, "Book Title" + objProductVM.Name + "Authored By" + objProductVM.Author + objProductVM.DownloadedPercentage + "Percentage Downloaded");
					}
				}
			}
		}

		private void ImgGridThumbNail_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Return || e.Key == Key.Space)
				BookInfoOrDownloadOrLaunch();
		}

		/// <summary>
		/// Resume runs the same SelectProduct command as the download and pause buttons, skipped
		/// while an animation is showing.
		/// </summary>
		private void BtnResume_Click(object sender, RoutedEventArgs e)
		{
			var objProductVM = (ProductViewModel)DataContext;
			if (!objProductVM.ShowAnimation)
			{
				objProductVM.SelectProduct.Execute(null);
			}
		}
	}
}
