using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class SceneOpen : MonoBehaviour
{
    public string sceneName;

    // Start is called before the first frame update
    void Start()
    {
        // Needs a Button on this object. A click unloads every open scene and loads sceneName.
        GetComponent<Button>().onClick.AddListener(() =>
        {
            SceneManager.LoadScene(sceneName, LoadSceneMode.Single);
        });
    }
}
