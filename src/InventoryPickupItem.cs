using UnityEngine.UI;
using ZendaRa;

public enum InventoryItemStatus
{
    /// <summary>A roster card whose hero is not in the team.</summary>
    UNOCCUPIED,
    /// <summary>A roster card whose hero is already in the team.</summary>
    DISABLE,
    /// <summary>The card shown in a team slot.</summary>
    IN_TARGET_GROUP,
}

/// <summary>
/// A card of the team picker: a roster cell, or the copy of it shown in a team slot. A click on its
/// Button goes to InventoryManager.
/// </summary>
public class InventoryPickupItem : LoopScrollRectItem
{
    private InventoryItemStatus itemStatus;
    private bool listening;

    /// <summary>Setting a different status calls OnStatusChanged.</summary>
    public InventoryItemStatus ItemStatus
    {
        get { return itemStatus; }
        set
        {
            if (itemStatus != value)
            {
                itemStatus = value;
                OnStatusChanged();
            }
        }
    }

    /// <summary>The team slot of a card in a slot.</summary>
    public int IndexAtTargetGroup { get; set; }

    /// <summary>Binds the card to roster position index; a roster card is DISABLE when that hero is in the team.</summary>
    public override void Init(int index)
    {
        base.Init(index);
        if (!listening)
        {
            listening = true;
            Button button = GetComponent<Button>();
            if (button != null)
            {
                button.onClick.AddListener(() => InventoryManager.Instance.OnItemClicked(this));
            }
        }
        if (ItemStatus != InventoryItemStatus.IN_TARGET_GROUP)
        {
            ItemStatus = InventoryManager.Instance.SelectedItemIDSet.Contains(index) ? InventoryItemStatus.DISABLE : InventoryItemStatus.UNOCCUPIED;
        }
    }

    /// <summary>A click that does not move the card (its hero is in the team already, or the team is full).</summary>
    public virtual void OnClick()
    {
    }

    public virtual void OnStatusChanged()
    {
    }
}
