using UnityEngine;

/// <summary>
/// Shows one of its facts on the end screen.
/// </summary>
public class Facts : MonoBehaviour
{
    public string[] facts;
    public UILabel factLabel;

    public void RandomFact()
    {
        factLabel.text = facts[Random.Range(0, facts.Length)];
    }
}
