/*
 * Abstract base for collectable rewards, holding a pick weight, mesh, material, a description and
 * a depleted flag; each subclass defines how collection works.
 */
using UnityEngine;

public abstract class RewardItem : MonoBehaviour
{
    [SerializeField]
    protected LocalizedString localizedDescription;
    protected string processedDescription;
    public float probability;
    public Mesh mesh;
    public Material material;

    protected bool depleted;
    /// <summary>
    /// Read-only view of depleted, which only subclasses can set.
    /// </summary>
    public bool Depeleted { get { return depleted; } }

    public string Description { get { return processedDescription; } }

    public virtual void Initialize()
    {
    }

    public abstract void CollectReward();

    public virtual void ShowRewardMessage()
    {
    }
}
