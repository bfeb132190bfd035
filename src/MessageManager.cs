/*
 * Keeps a single instance that survives scene loads and spawns colored text messages from a prefab
 * at a given position, parented under it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageManager : MonoBehaviour
{
    public Text messagePrefab;

    public static MessageManager Instance;

    private void Awake()
    {
        if(Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            return;
        }
        // Any later copy removes itself.
        Destroy(gameObject);
    }

    public void DisplayMessage(Vector3 position, string message, Color color)
    {
        Text newMessage = Instantiate(messagePrefab, position, Quaternion.identity, transform);
        newMessage.text = message;
        newMessage.color = color;
    }
}
