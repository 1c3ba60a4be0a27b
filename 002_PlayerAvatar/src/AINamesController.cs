using UnityEngine;

/// <summary>
/// Keeps the opponent's name until a win marks it used; the next opponent gets a new one.
/// </summary>
public class AINamesController : MonoBehaviour
{
    private static readonly string[] names = { "Alex", "Sam", "Robin", "Kim", "Jamie", "Max", "Charlie", "Taylor", "Jordan", "Casey" };

    private string currentName;

    public string GetAIName()
    {
        if (currentName == null)
        {
            currentName = names.GetRandom();
        }

        return currentName;
    }

    public void SetCurrentAINameAsUsed()
    {
        currentName = null;
    }
}
