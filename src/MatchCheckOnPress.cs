using UnityEngine;

/// <summary>
/// Holds selected and unselected sprites, assigned in the Inspector. OnPress does not change them.
/// </summary>
public class MatchCheckOnPress : MonoBehaviour
{
    public UISprite backGroundSelect ;
    public UISprite backGroundUnSelect ;
    public UISprite iconSelect;
    public UISprite iconUnSelect;

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    void OnPress(bool isDown)
    {
    }
}
