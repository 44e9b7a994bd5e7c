/*
 * A draggable inventory icon for one item in the lab screen. Starting and ending a drag fire
 * static events, which LabManager handles to vacate, fill or restore equip slots. The icon records
 * which grid and slot hold it, whether it is equipped and to which model, and the item it spawned.
 * It also keeps the last position it was locked at, so a rejected drop can snap back there.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace FENTEDOR
{
	public class LabItem : MonoBehaviour, IDragHandler, IEndDragHandler
	{
		/// <summary>
		/// Shared counter across all icons. Each Awake takes the next value, so the first icon gets
		/// 1. ShowItem later overwrites the number from a saved assignment.
		/// </summary>
		public static int cInstanceID;
		public static UnityEvent OnReleaseDrag = new UnityEvent();
		public static UnityEvent<LabItem> OnStartDrag = new LabItemEvent();
		public Item itemPrefab;
		public ItemType type;
		[Space(20)]
		Text nameTxt;
		[NonSerialized]
		public int inventoryID;
		Color dragColor = new Color(1, 1, 1, 0.5f);
		[NonSerialized]
		public int instanceID;
		[NonSerialized]
		public bool isEquiped;
		[NonSerialized]
		public LabEquipGrid equipGrid;
		[NonSerialized]
		public LabEquipSlot equipSlot;
		int ownerModelID = -1;
		Color origColor;
		Camera cam;
		Button btn;
		Image img;
		[NonSerialized]
		public RectTransform rect;
		Vector3 prevPos;
		[NonSerialized]
		public Item equipedItem;
		bool isDragging;

		public ItemSettings settings => itemPrefab.settings;

		void Awake()
		{
			instanceID = cInstanceID += 1;
		}

		void Start()
		{
			cam = Camera.main;
			prevPos = transform.position;
			nameTxt = transform.Find("Name Txt").GetComponent<Text>();
			nameTxt.text = itemPrefab.settings.nickname;
			rect = GetComponent<RectTransform>();
			// Scales the current size by the item's grid footprint. For example, a 100 by 100 icon
			// of a 2 by 1 item becomes 200 by 100.
			rect.sizeDelta = new Vector2(rect.sizeDelta.x * itemPrefab.settings.gridWidth, rect.sizeDelta.y * itemPrefab.settings.gridHeight);
			btn = GetComponent<Button>();
			img = GetComponent<Image>();
			origColor = img.color;
			LabManager.s.OnChangedModel.AddListener(HandleChangedModel);
		}

		public void AssignInventoryID(int id) { inventoryID = id; }

		public void AssignInstanceID(int id) { instanceID = id; }

		void HandleChangedModel()
		{
			// The icon stays visible when it is in a non-equip grid, when it is unequipped, or
			// when the model it was equipped to is the one now selected.
			gameObject.SetActive((equipGrid && !equipGrid.isEquipGrid) || !isEquiped || LabManager.s.curModelID == ownerModelID);
		}

		public void OnDrag(PointerEventData eventData)
		{
			transform.position = Input.mousePosition;
			img.color = dragColor;
			// Turning raycasts off lets the pointer reach the slot under the icon while it is
			// dragged.
			img.raycastTarget = false;

			// OnDrag fires every frame of a drag, so the flag makes OnStartDrag fire only once per
			// drag. OnEndDrag resets the flag.
			if (!isDragging) { isDragging = true; OnStartDrag.Invoke(this); }
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			img.color = origColor;
			img.raycastTarget = true;
			isDragging = false;
			OnReleaseDrag.Invoke();
		}

		public void Equip(Item equipedItem, int modelID)
		{
			ownerModelID = modelID;
			print($"Equip {name} to ownerID: {ownerModelID}");
			this.equipedItem = equipedItem;
			isEquiped = true;
			// Becomes the snap-back point if a later drop finds no valid slot.
			prevPos = transform.position;
		}

		public void LockIntoPosition(bool moveToPrevPos)
		{
			// True restores the last locked position. False makes the current position the new
			// one.
			if (moveToPrevPos) transform.position = prevPos;
			else prevPos = transform.position;
		}

		public void AssignGridSlot(LabEquipGrid equipGrid, LabEquipSlot equipSlot)
		{
			this.equipGrid = equipGrid;
			this.equipSlot = equipSlot;
		}
	}

	public class LabItemWeapon : LabItem
	{
		public GunSettings settings => gun.gunSettings;

		public Gun gun => itemPrefab.GetComponent<Gun>();
	}
}
