using UnityEngine;

public class SocialNetworking : MonoBehaviour
{
    public static SocialNetworking Instance;

    void Awake()
    {
        Instance = this;
    }

    public void FacebookLogin()
    {
        FacebookAndroid.login();
    }
}
