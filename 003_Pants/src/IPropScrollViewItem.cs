/*
 * Scroll view items report size and accept position, clipping, visibility and collider changes.
 */
using UnityEngine;

public interface IPropScrollViewItem
{
    Vector3 GetItemSize();

    void PositionItem(Vector3 pos);
    void ClampMesh(Bounds frame);
    void Show(bool show);
    void EnableColliders(bool collidersActive);
}
