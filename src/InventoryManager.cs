using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The team picker of the combat view: team slots holding copies of roster cards. A click on a free
/// roster card puts its hero in the first free slot; a click on a slot's card takes it out; any other
/// click is the card's own OnClick.
/// </summary>
public class InventoryManager : MonoBehaviour
{
    public static InventoryManager Instance;

    /// <summary>The team slots; a card in the team is placed under its slot.</summary>
    public Transform[] slotArray;

    /// <summary>Frames lit over the slots when the player must pick a hero.</summary>
    public Transform[] highLightFrameArray;

    /// <summary>Card template for the slots (the roster's cell prefab).</summary>
    public GameObject itemPrefab;

    /// <summary>The card in each team slot, null = empty.</summary>
    [HideInInspector]
    public InventoryPickupItem[] selectedItemArray;

    private readonly HashSet<int> selectedItemIDSet = new HashSet<int>();

    /// <summary>Roster positions of the heroes in the team.</summary>
    public HashSet<int> SelectedItemIDSet
    {
        get { return selectedItemIDSet; }
    }

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void Init()
    {
        Instance = this;
        selectedItemArray = new InventoryPickupItem[slotArray.Length];
        selectedItemIDSet.Clear();
    }

    /// <summary>Empties every slot.</summary>
    public void Clear()
    {
        for (int slot = 0; slot < selectedItemArray.Length; slot++)
        {
            if (selectedItemArray[slot] != null)
            {
                RemoveFromSlot(slot);
            }
        }
        selectedItemIDSet.Clear();
    }

    /// <summary>Fills the slots from roster positions, one per slot (-1 = empty).</summary>
    public void InitStartSelectItem(int[] positions)
    {
        for (int slot = 0; slot < positions.Length && slot < selectedItemArray.Length; slot++)
        {
            if (positions[slot] >= 0)
            {
                PutInSlot(positions[slot], slot);
            }
        }
    }

    public void OnItemClicked(InventoryPickupItem item)
    {
        int freeSlot = Array.IndexOf(selectedItemArray, null);
        if (item.ItemStatus == InventoryItemStatus.IN_TARGET_GROUP)
        {
            RemoveFromSlot(item.IndexAtTargetGroup);
        }
        else if (item.ItemStatus == InventoryItemStatus.UNOCCUPIED && freeSlot >= 0)
        {
            PutInSlot(item.Index, freeSlot);
            item.ItemStatus = InventoryItemStatus.DISABLE;
        }
        else
        {
            item.OnClick();
            return;
        }
        LoopScrollRect roster = GetComponentInChildren<LoopScrollRect>();
        if (roster != null)
        {
            roster.RefreshCells();
        }
    }

    private void PutInSlot(int position, int slot)
    {
        GameObject card = Instantiate(itemPrefab, slotArray[slot]);
        card.transform.localPosition = Vector3.zero;
        card.transform.localScale = Vector3.one;
        InventoryPickupItem item = card.GetComponent<InventoryPickupItem>();
        item.ItemStatus = InventoryItemStatus.IN_TARGET_GROUP;
        item.IndexAtTargetGroup = slot;
        selectedItemArray[slot] = item;
        selectedItemIDSet.Add(position);
        item.Init(position);
        if (slot < highLightFrameArray.Length)
        {
            highLightFrameArray[slot].gameObject.SetActive(false);
        }
    }

    private void RemoveFromSlot(int slot)
    {
        InventoryPickupItem item = selectedItemArray[slot];
        selectedItemArray[slot] = null;
        selectedItemIDSet.Remove(item.Index);
        Destroy(item.gameObject);
    }
}
