/*
 * Shows a picker window that lists inventory items fetched in pages from a web service. The user
 * can switch between two item kinds with tabs or filter by search text, and the clicked item is
 * reported to a caller-supplied callback. GetWindow builds the UI from UXML, then OpenOption
 * stores the category, type, selected id and callback and starts the first load. Each successful
 * page adds UploadedItem rows that fetch their own preview images, and scrolling near the bottom
 * requests the next page. A request counter makes only the newest request's answer render, and the
 * stored item id is reapplied after every page so the highlight survives paging.
 */
using System;
using System.Collections.Generic;
using RaldaVio.Bridge.Components;
using RaldaVio.Common.Response;
using RaldaVio.SDK.Controllers;
using RaldaVio.SDK.Editor;
using RaldaVio.SDK.Editor.Controllers;
using RaldaVio.SDK.Editor.Helpers;
using RaldaVio.SDK.Editor.UIToolkitWindows;
using RaldaVio.SDK.Managers;
using UnityEditor;
using UnityEngine;
using UnityEngine.UIElements;

namespace RaldaVio.Bridge.Editor.Components
{
	public class DorranixItemsSelectionEditorWindow : EditorWindow
	{
		/// <summary>
		/// Used as both min and max size, so the window is fixed at this size; Initialize also uses
		/// it to centre the window.
		/// </summary>
		private readonly Vector2 _windowSize = new Vector2(779f, 505f);
		private const string UXML_Folder = "Assets/RaldaVio/Resources/UIToolkit/";
		private const string UXML_Items_Selection = "Assets/RaldaVio/Resources/UIToolkit/WindowItemsSelection.uxml";
		private const string UXML_Item = "Assets/RaldaVio/Resources/UIToolkit/SelectedDorranixItem.uxml";
		/// <summary>
		/// Scroll ratio (0 to 1) at which the next page is requested; with a scrollable range of
		/// 800 px this is reached at an offset of 760.
		/// </summary>
		private readonly float _loadThreshold = 0.95f;
		/// <summary>
		/// Bottom margin given to the list only while more pages remain.
		/// </summary>
		private readonly float _loadSpace = 20f;
		private readonly int _itemsPerPage = 20;
		/// <summary>
		/// Set only by GetWindow.
		/// </summary>
		public static DorranixItemsSelectionEditorWindow Instance;
		private VisualElement _root;
		private VisualTreeAsset _itemTemplate;
		private VisualElement _filtersSection;
		private VisualElement _uploadedItemsContainer;
		private VisualElement _searchPlaceholder;
		private TextField _searchInput;
		private ScrollView _scrollView;
		private List<CUIToolkitButton> _tabButtons = new List<CUIToolkitButton>();
		private List<UploadedItem> _uploadedItems = new List<UploadedItem>();
		
		private int _selectedCategory;
		private DorranixInventoryItemType _selectedType;
		private string _itemId;
		private string _previewId;
		private bool _itemsIsLoading;
		private bool _hasMorePages;
		/// <summary>
		/// Incremented by every LoadData call; each response callback compares it with the value it
		/// captured.
		/// </summary>
		private int _requestId;
		private PagedDataObject _paginationData;
		
		/// <summary>
		/// Receives item type, item id, preview id, bundle id and item name, in that order.
		/// </summary>
		private Action<DorranixInventoryItemType, string, string, string, string> _selection;
		
		/// <summary>
		/// Initialize runs on every call and rebuilds the UI, but it returns early if OnEnable has
		/// not yet set _root.
		/// </summary>
		public static DorranixItemsSelectionEditorWindow GetWindow()
		{
			var window = GetWindow<DorranixItemsSelectionEditorWindow>();
			Instance = window;
			window.Initialize();
			return window;
		}

		/// <summary>
		/// Same as the full overload with the tabs shown.
		/// </summary>
		public void OpenOption(int categoryId, DorranixInventoryItemType itemType, string selectedItemId, Action<DorranixInventoryItemType, string, string, string, string> callBack)
		{
			OpenOption(categoryId, itemType, selectedItemId, true, callBack);
		}

		public void OpenOption(int categoryId, DorranixInventoryItemType itemType, string selectedItemId, bool showTabs, Action<DorranixInventoryItemType, string, string, string, string> callBack)
		{
			// Without tabs only the Custom listing is reachable, so the type is forced to Custom.
			if (!showTabs)
				itemType = DorranixInventoryItemType.Custom;
			_selectedCategory = categoryId;
			_selectedType = itemType;
			_itemId = selectedItemId;
			_selection = callBack;
			_filtersSection?.Q<VisualElement>("category-filters")?.SetActive(showTabs);
			// Clears the search text and loads page 1 for the new settings.
			HandleCategoryChanged(itemType);
		}

		private void OnEnable()
		{
			titleContent = new GUIContent(ResourcesText.SelectAvatarItemMenu);
			minSize = _windowSize;
			maxSize = _windowSize;
			_root = rootVisualElement;
		}

		private void LoadScrollInteractions()
		{
			_scrollView = _root?.Q<ScrollView>("items-scroll-view");
			if (_scrollView != null)
			{
				// Removed again in OnDisable.
				_scrollView.verticalScroller.valueChanged += OnScrollChange;
			}
		}

		private void LoadInputInteraction()
		{
			_searchInput = _filtersSection?.Q<TextField>("search-input");
			_searchPlaceholder = _searchInput?.Q<VisualElement>("placeholder");
			_searchInput?.RegisterValueChangedCallback(OnSearchValueChanged);
			_searchInput?.RegisterCallback<KeyDownEvent>(OnEnterPressed, TrickleDown.NoTrickleDown);
			new CUIToolkitButton(_filtersSection, ResourcesText.Search, OnSearchTapped);
		}

		private void Initialize()
		{
			if (_root == null)
				return;

			// Clearing first keeps a repeated GetWindow call from adding a second copy of the
			// tree.
			_root.Clear();
			var treeAsset = AssetDatabase.LoadAssetAtPath<VisualTreeAsset>(UXML_Items_Selection);
			_itemTemplate = AssetDatabase.LoadAssetAtPath<VisualTreeAsset>(UXML_Item);
			treeAsset.CloneTree(_root);

			var parentRect = EditorGUIUtility.GetMainWindowPosition();
			var center = parentRect.center;
			// Centres on the main editor window: a centre of (960, 540) gives a top-left corner at
			// (570.5, 287.5).
			position = new Rect(center - (_windowSize / 2), _windowSize);

			_filtersSection = _root.Q<VisualElement>("filters-section");
			_uploadedItemsContainer = _root.Q<VisualElement>("uploaded-items-container");
			// These steps query inside _filtersSection and the container, so both must be looked
			// up first.
			LoadTabButtons();
			LoadInputInteraction();
			LoadScrollInteractions();
		}

		private void LoadTabButtons()
		{
			var container = _filtersSection?.Q<VisualElement>("tab-buttons-container");
			if (container == null) return;
			
			_tabButtons?.Clear();
			// HandleCategoryChanged compares a button's list index with the type's int value, so
			// Avatar at index 0 and Stage at index 1 must match those enum values.
			_tabButtons?.Add(new CUIToolkitButton(container,ResourcesText.Avatar, () =>
			{
				HandleCategoryChanged(DorranixInventoryItemType.Custom);
			}));
			_tabButtons?.Add(new CUIToolkitButton(container,ResourcesText.Stage, () =>
			{
				HandleCategoryChanged(DorranixInventoryItemType.Minted);
			}));
		}

		private void SelectItem(string itemId)
		{
			_itemId = itemId;
			foreach (var item in _uploadedItems)
			{
				// Highlights the rows whose id matches and clears all other rows.
				item.RefreshItemSelected(item.GetItemId() == _itemId);
			}
		}

		private void OnDisable()
		{
			if (_scrollView?.verticalScroller != null)
			{
				_scrollView.verticalScroller.valueChanged -= OnScrollChange;
			}
		}

		private void OnScrollChange(float value)
		{
			// if we dont have any more pages or its loading, we dont need to load anything
			if (_itemsIsLoading || !_hasMorePages) return;
			// Below the threshold the user is not yet near the bottom.
			if (GetScrollRatio() < _loadThreshold) return;
			// The next page number is taken from the last response that arrived.
			LoadData(_paginationData.PageNumber + 1);
		}

		private void HandleCategoryChanged(DorranixInventoryItemType itemType)
		{
			_selectedType = itemType;
			foreach (var tabButton in _tabButtons)
				tabButton.SetDisable((int)_selectedType == _tabButtons.IndexOf(tabButton));
			// Clearing the text first means a tab change always lists unfiltered items.
			ClearSearchInput();
			LoadData();
		}

		private void ClearSearchInput()
		{
			if (_searchInput == null)
				return;

			_searchInput.value = string.Empty;
		}

		private void OnSearchValueChanged(ChangeEvent<string> evt)
		{
			if (_searchPlaceholder == null)
				return;

			// The placeholder is shown only while the field is empty.
			_searchPlaceholder.SetActive(evt.newValue.Length == 0);
		}

		private void OnSearchTapped()
		{
			LoadData();
		}

		private void OnEnterPressed(KeyDownEvent evt)
		{
			// Both the main Return key and the keypad Enter key start a search.
			if (evt.keyCode != KeyCode.Return && evt.keyCode != KeyCode.KeypadEnter)
				return;

			OnSearchTapped();
		}

		private void LoadData(int pageNum = 1)
		{
			// Page 1 begins a new listing, which drops old rows and their preview textures; later
			// pages are added after them.
			if (pageNum == 1)
			{
				CleanContainer();
			}
			// Blocks scroll-triggered loads until a response clears this flag.
			_itemsIsLoading = true;
			// Only the newest request is listed, so an answer to one that a tab change or search
			// replaced is dropped.
			var requestId = ++_requestId;
			// Built from the current type, category, page, page size of 20 and search text.
			var url = ServicesEditor.GetInventoryItemsURL(_selectedType, _selectedCategory,
				pageNum, _itemsPerPage, GetSearchEntry());
			NetworkManager.CreateGetRequest(url, response =>
				{
					if (requestId == _requestId)
						LoadData(response);
				},
				DataController.Token);
		}

		private void CleanContainer()
		{
			_uploadedItemsContainer?.Clear();
			foreach (var item in _uploadedItems)
				item.DestroyPreview();
			_uploadedItems.Clear();
		}

		private void LoadData(ResponseObject response)
		{
			// Cleared before the status check, so both success and failure end the loading state.
			_itemsIsLoading = false;
			// Statuses other than SUCCESSFUL and FAILED are ignored.
			switch ((ResponseStatus)response)
			{
				case ResponseStatus.SUCCESSFUL:
					
					switch (_selectedType)
					{
						case DorranixInventoryItemType.Custom:
							// Custom pages are parsed as DataObject and Minted pages as
							// AvatarDataObject; each is stored as the shared pagination data.
							var avatars = response.LoadAs<DataObject>();
							_paginationData = avatars;
							foreach (var element in avatars.ListItems)
							{
								var uploadedItem = new UploadedItem(element, BrowseItem);
								_uploadedItems.Add(uploadedItem);
								_uploadedItemsContainer.Add(uploadedItem.AddToRoot(_itemTemplate));
							}
							break;
						case DorranixInventoryItemType.Minted:
							var stages = response.LoadAs<AvatarDataObject>();
							_paginationData = stages;
							foreach (var element in stages.ListItems)
							{
								var uploadedItem = new UploadedItem(element, BrowseItem);
								_uploadedItems.Add(uploadedItem);
								_uploadedItemsContainer.Add(uploadedItem.AddToRoot(_itemTemplate));
							}
							break;
					}
					
					// Page 2 of 3 gives true; page 3 of 3 gives false, which stops further scroll
					// loads.
					_hasMorePages = _paginationData.PageNumber < _paginationData.TotalPages;
					_uploadedItemsContainer.style.marginBottom = _hasMorePages ? _loadSpace : 0f;
					// Applies the current selection to rows that were just added.
					SelectItem(_itemId);
					break;
				case ResponseStatus.FAILED:
					Debug.LogError(ResourcesText.ServiceFailed);
					break;
			}
		}
		
		/// <summary>
		/// Called when a row is clicked. It moves the highlight, stores the preview id and forwards
		/// everything to the caller's callback together with the current type.
		/// </summary>
		public void BrowseItem(
			string itemId, string previewId,
			string bundleId, string itemName
			)
		{
			SelectItem(itemId);
			_previewId = previewId;
			_selection?.Invoke(
				_selectedType,
				_itemId,
				_previewId,
				bundleId,
				itemName);
		}

		/// <summary>
		/// Returns an empty string when the search field is absent.
		/// </summary>
		private string GetSearchEntry()
		{
			return _searchInput == null
				? string.Empty
				: _searchInput.text;
		}

		/// <summary>
		/// Gives scroll progress from 0 to 1, and 0 when content fits the view. Scroller values up
		/// to 1 are returned as is. Larger values use the offset instead: content 1200 and view 400
		/// with offset 760 give 760 / 800 = 0.95.
		/// </summary>
		private float GetScrollRatio()
		{
			if (_scrollView == null)
				return 0f;

			float value = _scrollView.verticalScroller.value;

			float contentHeight = _scrollView.contentContainer.resolvedStyle.height;
			float visibleHeight = _scrollView.resolvedStyle.height;

			if (contentHeight <= visibleHeight)
				return 0f;
			if (!(value > 1f))
				return value;
			float scrollOffset = _scrollView.scrollOffset.y;
			float scrollableHeight = contentHeight - visibleHeight;
			return Mathf.Clamp01(scrollOffset / scrollableHeight);
		}

		/// <summary>
		/// One listed row. It keeps the item's ids, builds its element from the template, loads its
		/// preview and passes clicks to the window.
		/// </summary>
		private class UploadedItem
		{
			private VisualElement _root;
			private VisualElement _preview;
			private VisualElement _itemSelected;
			private VisualElement _isCompanion;
			private DorranixInventoryItemType _type;
			private DorranixItem _item;
			private string _previewId;
			private string _bundleId;
			private bool _isSelected;
			private Texture2D _previewTexture;
			private Action<string, string, string, string> _onSelectedCallback;

			/// <summary>
			/// Minted items use their own preview id and a bundle id converted to a string.
			/// </summary>
			public UploadedItem(DorranixAvatarItem stage, Action<string, string, string, string> action)
			{
				_type = DorranixInventoryItemType.Minted;
				_item = stage;
				_previewId = stage.PreviewId;
				_bundleId = stage.BundleId.ToString();
				_onSelectedCallback = action;
			}

			/// <summary>
			/// Custom items use the item id as both preview id and bundle id.
			/// </summary>
			public UploadedItem(DorranixItem avatar, Action<string, string, string, string> action)
			{
				_type = DorranixInventoryItemType.Custom;
				_item = avatar;
				_previewId = avatar.Id;
				_bundleId = avatar.Id;
				_onSelectedCallback = action;
			}

			public VisualElement AddToRoot(VisualTreeAsset template)
			{
				_root = template.Instantiate();
				if (_root == null) return null;
				_root.RegisterCallback<PointerEnterEvent>(OnHoverIn);
				_root.RegisterCallback<PointerLeaveEvent>(OnHoverOut);
				_root.RegisterCallback<ClickEvent>(OnSelection);
				_preview  = _root.Q<VisualElement>("preview");
				_itemSelected = _root.Q<VisualElement>("item-selected");
				_isCompanion = _root.Q<VisualElement>("is-companion");
				SetItemName();
				LoadPreview();
				return _root;
			}

			private void LoadPreview()
			{
				if (_root == null)
					return;
				var loadingIcon = _root.Q<VisualElement>("loading-icon");
				// Spins the loading icon at 180 degrees per second for at most 10 seconds.
				var spinner = new CCoroutineHandler(loadingIcon, 180f, 10f);
				var previewImage = _root.Q<VisualElement>("preview-image");
				NetworkManager.TryLoadBundlePreview(
					ServicesEditor.GetUploadedItemPreview(_type, _previewId),
					response =>
					{
						switch ((ResponseStatus)response)
						{
							case ResponseStatus.SUCCESSFUL:
								spinner.Stop();
								// A 1x1 texture that LoadImage resizes to the decoded image.
								var previewTexture = new Texture2D(1, 1);
								// Kept so DestroyPreview can free it when the list is cleared.
								_previewTexture = previewTexture;
								ImageConversion.LoadImage(previewTexture, response.RawData);
								previewTexture.Apply();
								previewImage.style.backgroundImage = previewTexture;
								break;
							case ResponseStatus.FAILED:
								// The row leaves the UI but stays in the window's list.
								_root.RemoveFromHierarchy();
								break;
						}
					});
			}

			private void OnSelection(ClickEvent evt)
			{
				_onSelectedCallback?.Invoke(GetItemId(),
					_previewId, _bundleId, _item?.Name);
			}

			public void DestroyPreview()
			{
				// Frees the texture created in LoadPreview; nothing happens if none was loaded.
				if (_previewTexture != null)
					DestroyImmediate(_previewTexture);
			}

			public string GetItemId()
			{
				return _item?.Id;
			}

			public void RefreshItemSelected(bool active)
			{
				// A selected row shows the is-companion element and hides both the preview and the
				// hover overlay.
				_isSelected = active;
				_isCompanion?.SetActive(active);
				if (active)
				{
					_preview?.SetActive(false);
					_itemSelected?.SetActive(false);
				}
				else
				{
					// An unselected row returns to its normal state.
					ActiveItemSelected(false);
				}
			}

			private void ActiveItemSelected(bool hovered)
			{
				// Selected rows ignore hover changes.
				if (_isSelected)
					return;
				_preview?.SetActive(!hovered);
				_itemSelected?.SetActive(hovered);
			}

			private void SetItemName()
			{
				if (_root == null)
					return;
				var label = _root.Q<Label>("item-name");
				label.text = _item?.Name;
			}

			private void OnHoverIn(PointerEnterEvent evt)
			{
				ActiveItemSelected(true);
			}

			private void OnHoverOut(PointerLeaveEvent evt)
			{
				ActiveItemSelected(false);
			}

			/// <summary>
			/// Rotates the loading icon on each editor update until Stop is called or the time
			/// limit passes.
			/// </summary>
			private class CCoroutineHandler
			{
				private readonly VisualElement _loadingIcon;
				private readonly double _startTime;
				private readonly float _magnitude;
				private double _loopTimeDelta;
				private bool _isTurning;
				private readonly float _loop = 10f;
				
				private void TurningClockWise()
				{
					// Past the limit, Stop unsubscribes, but this update still applies one last
					// rotation step.
					if (!_isTurning || EditorApplication.timeSinceStartup - _startTime > _loop)
						Stop();
					// The step is magnitude times the seconds since the last update; for example,
					// 180 × 0.02 gives 3.6 degrees.
					var deltaTime = (float)(EditorApplication.timeSinceStartup - _loopTimeDelta);
					_loadingIcon.transform.rotation = Quaternion.Euler(_loadingIcon.transform.rotation.eulerAngles + new Vector3(0, 0, _magnitude * deltaTime));
					_loopTimeDelta = EditorApplication.timeSinceStartup;
				}

				public CCoroutineHandler(VisualElement loadingIcon, float magnitude, float loop = 10f)
				{
					_loop = loop;
					_isTurning = true;
					_magnitude = magnitude;
					_startTime = EditorApplication.timeSinceStartup;
					_loopTimeDelta = EditorApplication.timeSinceStartup;
					_loadingIcon = loadingIcon;
					// Stays subscribed until Stop runs.
					EditorApplication.update += TurningClockWise;
				}

				public void Stop()
				{
					_isTurning = false;
					EditorApplication.update -= TurningClockWise;
					RaldaVio.SDK.Editor.Helpers.UIToolkitHelper.SetActive(_loadingIcon, false);
				}
			}
		}
	}
}
