/*
 * Keeps an ordered row of child transforms, capped at maxItems, and tweens them to evenly spaced
 * local positions centred on the grid. All three add methods do the same setup on first use: they
 * create the list and take the item width from the widest child mesh of the first item. Each then
 * reparents items and calls Sort. Sort lays items out only in WorldSpace mode and skips items
 * whose Card is mid-animation.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using DG.Tweening;

public class GridLayout : MonoBehaviour
{
    List<Transform> items;

    public int maxItems;

    public float gridPosition;
    public float gridLowPosition;
    public float spacing;

    /// <summary>
    /// Widest x mesh bound of the first item ever added; later items never change it.
    /// </summary>
    float itemSize;
    public RenderMode renderMode;

    public int itemsCount
    {
        get
        {
            if (items != null)
                return items.Count;
            else
                return 0;
        }
    }

    public virtual List<Transform> GetItems()
    {
        if (items == null)
            items = new List<Transform>();
        // Returns a copy, so changes to it do not reorder the grid.
        return items.ToList();
    }
    public virtual void RemoveItem(Transform t)
    {
        // Removing an item that is not present changes nothing, but Sort still lays the row out
        // again.
        items.Remove(t);
        Sort();
    }

    public virtual bool AddToNearest(Transform t)
    {
        if (items == null)
        {
            items = new List<Transform>();

            

            MeshFilter[]meshes = t.gameObject.GetComponentsInChildren<MeshFilter>();

            foreach (MeshFilter mesh in  meshes)
            {
                if (mesh.mesh.bounds.size.x > itemSize)
                    itemSize = mesh.mesh.bounds.size.x;
            }

        }

        if (items.Contains(t))
            return false;

        if (items.Count >= maxItems)
            return false;

        // sets item current parent
        t.SetParent(this.transform);

        // adds in nearest position
        float dst = float.MaxValue;
        // For a non-empty list the loop always overwrites this, so it only matters for an empty
        // list.
        int index = items.Count == 0 ? 0 : items.Count - 1;
        for (int i = 0; i < items.Count; i++)
        {
            float d = Vector3.Distance(t.position, items[i].position);

            if (d < dst)
            {
                // The new item goes before its nearest neighbour if that neighbour lies to its
                // right, else after it. Example: nearest at index 2 with x 1 and new item at x 0.5
                // gives index 2, while x 1.5 gives 3.
                if (items[i].position.x > t.position.x)
                {
                    index = i;
                }
                else
                {
                    index = i + 1;
                }
                dst = d;
            }
        }
        
        items.Insert(index, t);

        Sort();
        

        return true;
    }
    public virtual bool AddItem(Transform t)
    {
        if (items == null)
        {
            items = new List<Transform>();

            MeshFilter[] meshes = t.gameObject.GetComponentsInChildren<MeshFilter>();

            foreach (MeshFilter mesh in meshes)
            {
                if (mesh.mesh.bounds.size.x > itemSize)
                    itemSize = mesh.mesh.bounds.size.x;
            }
        }

        if (items.Contains(t))
            return false;

        if (items.Count >= maxItems)
            return false;

        // sets item current parent
        t.SetParent(this.transform);

        // adds last
        items.Add(t);

        Sort();

        return true;
    }
    public virtual bool AddItems(List<Transform> ts)
    {
        if (items == null)
        {
            items = new List<Transform>();

            // Width is read from the first entry, so the list must hold at least one item on first
            // use.
            MeshFilter[] meshes = ts[0].gameObject.GetComponentsInChildren<MeshFilter>();

            foreach (MeshFilter mesh in meshes)
            {
                if (mesh.mesh.bounds.size.x > itemSize)
                    itemSize = mesh.mesh.bounds.size.x;
            }
        }

        if (items.Count >= maxItems)
            return false;

        // sets item current parent
        foreach (Transform t in ts)
        {
            // Items past the cap are neither reparented nor added, and the method still returns
            // true.
            if (items.Count >= maxItems)
                break;
            t.SetParent(this.transform);

            // adds last
            items.Add(t);
        }
       

        Sort();

        return true;
    }

    public void Sort()
    {
        if (items == null || items.Count == 0)
            return;

        // ScreenSpaceCamera only logs a warning, and ScreenSpaceOverlay does nothing.
        switch (this.renderMode)
        {
            case RenderMode.ScreenSpaceCamera:
                this.SortInScreenSpace();
                break;
            case RenderMode.WorldSpace:
                this.SortInWorldSpace();
                break;
        }
    }

    internal virtual void SortInWorldSpace()
    {
        int itemCount = items.Count;

        // Spacing is added on both sides of each item.
        float itemSizeWithSpacing = itemSize + spacing * 2;
        float gridSize = itemSizeWithSpacing * itemCount;

        // Starts half a slot in from the left edge so the row is centred. Example: itemSize 1,
        // spacing 0.25 and 3 items give a slot of 1.5, a grid of 4.5 and x positions -1.5, 0, 1.5.
        Vector3 posPartial = new Vector3((gridSize / 2) * -1, 0, 0);
        posPartial.x += itemSizeWithSpacing / 2;

        foreach (Transform t in items)
        {
            if (t == null)
                continue;

            // Skipped items do not advance posPartial, so the next item takes their slot.
            if (t.GetComponent<Card>() != null && t.GetComponent<Card>().animationInAction)
                continue;

            // Moves over 0.3 seconds in local space, while rotation is reset at once.
            t.DOLocalMove(posPartial, 0.3f);

            if (t == null)
                continue;

            t.localEulerAngles = Vector3.zero;

            posPartial.x += itemSizeWithSpacing;
        }
    }

    internal virtual void SortInScreenSpace()
    {
        Debug.LogWarning("Sort in screen space not implemented");
    }
}
