using System;
using UnityEngine;

/// <summary>
/// The store's base: it keeps the callbacks of a purchase, which the store ends through Purchase or
/// PurchaseFailed.
/// </summary>
public abstract class DDDStoreBase
{
    protected bool isPurchasing;

    private Action<DDDItemBase> onComplete;
    private Action<DDDItemBase> onFail;

    public abstract void Init(DDDItemBase[] items);

    public abstract bool Restore();

    public virtual void Buy(DDDItemBase item, Action<DDDItemBase> onComplete, Action<DDDItemBase> onFail)
    {
        this.onComplete = onComplete;
        this.onFail = onFail;
    }

    protected void Initialized()
    {
        Debug.Log("[DDDSTORE]: initialized");
    }

    protected void InitializeFailed()
    {
        Debug.Log("[DDDSTORE]: initialization failed");
    }

    protected void Purchase(DDDItemBase item)
    {
        onComplete(item);
    }

    protected void PurchaseFailed(DDDItemBase item)
    {
        onFail(item);
    }
}
