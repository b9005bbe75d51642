using UnityEngine;

/// <summary>
/// The pool of collectable items, such as the flowers.
/// </summary>
public class CollectableItems : ObjectPool
{
    public int CollectedIndex { get; set; }

    public void ResetImages()
    {
        foreach (GameObject go in GetObjectPool())
        {
            go.GetComponent<CollectableItem>().Reset();
        }
        CollectedIndex = 0;
    }

    /// <summary>
    /// Fades the combo label in and out again (GameSettings.ComboCo).
    /// </summary>
    public void ComboAnimation()
    {
        GameSettings gameSettings = GameObject.Find("GAME SETTINGS").GetComponent<GameSettings>();
        gameSettings.StopCoroutine("ComboCo");
        gameSettings.StartCoroutine("ComboCo");
    }
}
