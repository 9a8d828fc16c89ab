/*
 * Routes EasyTouch input to gameplay and menu buttons. Touches on empty space during Play claim
 * one of two player pads, and a Player-tagged pad is claimed directly when touched. Drags move a
 * pad only when they come from the finger recorded for it. Touch-up and drag-end release the pad.
 * Touching an enemy hits it, and touching a weapon kills it. GameController's playerFingerDown and
 * playerFingerIndex arrays are shared by these handlers and hold the pad-to-finger binding.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class GUIControler : MonoBehaviour
{
	
	public string currentButtonId;
	public Animator currentButtonAnim;

	public Rect buttonArea;

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable and OnDestroy keeps disabled or destroyed
	/// instances from receiving touch events.
	/// </summary>
	void OnEnable()
	{
		EasyTouch.On_TouchStart += OnTouchStart;
		EasyTouch.On_TouchDown += OnTouchDown;
		EasyTouch.On_TouchUp += OnTouchUp;
		EasyTouch.On_DragStart += OnDragStart;
		EasyTouch.On_Drag += OnDragDown;
		EasyTouch.On_DragEnd += OnDragUp;
	}

	void OnDisable()
	{

		EasyTouch.On_TouchStart -= OnTouchStart;
		EasyTouch.On_TouchDown -= OnTouchDown;
		EasyTouch.On_TouchUp -= OnTouchUp;
		EasyTouch.On_DragStart -= OnDragStart;
		EasyTouch.On_Drag -= OnDragDown;
		EasyTouch.On_DragEnd -= OnDragUp;
	}
	
	void OnDestroy()
	{
		EasyTouch.On_TouchStart -= OnTouchStart;
		EasyTouch.On_TouchDown -= OnTouchDown;
		EasyTouch.On_TouchUp -= OnTouchUp;
		EasyTouch.On_DragStart -= OnDragStart;
		EasyTouch.On_Drag -= OnDragDown;
		EasyTouch.On_DragEnd -= OnDragUp;
	}

    public void OnTouchStart(Gesture gesture)
    {
        if ((gesture.pickObject != null &&
            gesture.pickObject.tag != "NGuiItem") || gesture.pickObject == null)
        {
            //Left side areas
            if (gesture.NormalizedPosition().x < 0.5f)
            {

            }

                //Right side areas
            else if (gesture.NormalizedPosition().x > 0.5f)
            {


            }
        }
        // Pad 0 is filled first, then pad 1. A third finger is ignored while both pads are held.
        // The pad jumps to the touch projected 10 units into the scene, and the player positions
        // are then recomputed.
        if (gesture.pickObject == null && (GameController.instance.state==GameController.GameStates.Play))
        {
            if (!GameController.instance.playerFingerDown[0])
            {
                GameController.instance.playerFingerDown[0] = true;
                GameController.instance.playerFingerIndex[0] = gesture.fingerIndex;
                // Resets EasyTouch's record for this finger right after it claims a pad.
                EasyTouch.ResetTouch(gesture.fingerIndex);
                GameController.instance.playerPads[0].transform.position = gesture.GetTouchToWordlPoint(10, false);
                GameController.instance.UpdatePlayerPositions();

            }
            else if (!GameController.instance.playerFingerDown[1])
            {
                GameController.instance.playerFingerDown[1] = true;
                GameController.instance.playerFingerIndex[1] = gesture.fingerIndex;
                EasyTouch.ResetTouch(gesture.fingerIndex);
                GameController.instance.playerPads[1].transform.position = gesture.GetTouchToWordlPoint(10,false);
                GameController.instance.UpdatePlayerPositions();
            }
        }
          // Touching a pad binds it to this finger, so a later drag with the same finger can move
          // it.
          if (gesture.pickObject != null)
        {
            if (gesture.pickObject.tag == "Player")
            {
                var ID = gesture.pickObject.GetComponent<PlayerID>().ID;
                GameController.instance.playerFingerDown[ID] = true;
                GameController.instance.playerFingerIndex[ID] = gesture.fingerIndex;
            }
            if (gesture.pickObject.tag == "Button")
            {
               


            }
            else if (gesture.pickObject.tag == "Enemy")
            {
               gesture.pickObject.GetComponent<Enemy>().Hit();
            }
            else if (gesture.pickObject.tag == "Weapon")
            {
                gesture.pickObject.GetComponent<Weapon>().Kill();
            }
            else if (gesture.pickObject.tag == "Card")
            {
                
            }
            else if (gesture.pickObject.tag == "PowerUp")
            {
               
            }
        }
    }

    
    public void OnTouchDown(Gesture gesture)
    {
       
    }
    public void OnTouchUp(Gesture gesture)
    {

        // Lifting the finger on a pad releases it. The stored finger index is left as is, because
        // the down flag alone gates movement.
        if (gesture.pickObject != null && gesture.pickObject.tag == "Player")
        {
            var ID = gesture.pickObject.GetComponent<PlayerID>().ID;
            GameController.instance.playerFingerDown[ID] = false;
            
        }
             
         if (gesture.pickObject!=null && currentButtonId!=string.Empty)
         {
             
         }
    }


    public void OnDragStart(Gesture gesture)
    {
        // A drag that starts on a pad rebinds it to the dragging finger, but only during Play.
        if (gesture.pickObject != null && gesture.pickObject.tag == "Player" && (GameController.instance.state == GameController.GameStates.Play))
        {
            var ID = gesture.pickObject.GetComponent<PlayerID>().ID;
            GameController.instance.playerFingerDown[ID] = true;
            GameController.instance.playerFingerIndex[ID] = gesture.fingerIndex;
        }
        if (gesture.pickObject != null && gesture.pickObject.tag == "Card")
        {
            
        }
    }
    public void OnDragDown(Gesture gesture)
    {
        if (gesture.pickObject != null && gesture.pickObject.tag == "Player"  && (GameController.instance.state == GameController.GameStates.Play))
        {
            var ID = gesture.pickObject.GetComponent<PlayerID>().ID;
            // A pad follows only the finger bound to it, so a second finger crossing it cannot
            // take it over.
            if (GameController.instance.playerFingerDown[ID] && GameController.instance.playerFingerIndex[ID] == gesture.fingerIndex)
            {
				gesture.pickObject.transform.position = gesture.GetTouchToWordlPoint(10,false);
                GameController.instance.UpdatePlayerPositions();
            }
        }
        if (gesture.pickObject != null && gesture.pickObject.tag == "Card")
        {
            
        }
    }
    public void OnDragUp(Gesture gesture)
    {
        // Ending a drag on a pad releases it, in any game state.
        if (gesture.pickObject != null && gesture.pickObject.tag == "Player")
        {
            var ID = gesture.pickObject.GetComponent<PlayerID>().ID;
            GameController.instance.playerFingerDown[ID] = false;
        }
        if (gesture.pickObject != null && gesture.pickObject.tag == "Card")
        {
            
        }
    }

    /// <summary>
    /// Every button press plays the button sound before the id is dispatched. Ids with empty cases
    /// do nothing else.
    /// </summary>
    public void ButtonHandler(int id, GameObject button = null, int subId = -1)
    {
        SoundManager.Play(SoundManager.Sounds.Button,false);
        switch (id)
        {
            
            case 1: //pause
                break;
           
           
            case 2: //Home
                // Tries the profile link first, then opens the web page when less than a second of
                // level time has passed since the first call.
                var time = Time.timeSinceLevelLoad;
                Application.OpenURL("fb://profile/000000000000000");
                if (Time.timeSinceLevelLoad - time <= 1.0f)
                {
                    Application.OpenURL("http://www.facebook.com/exampleStudio");
                }
                break;
            
            case 8:
                break;
            case 9:
				break;
			case 10:
				break;
            case 16:
                break;
            case 11:
                break;
            
            case 13:
                // Toggles sound and tints the button white when sound is on and gray when it is
                // off. A button object must be passed in for this case.
                SoundManager.OnSound();
                if (SoundManager.isSound)
                {
                    button.GetComponent<SpriteRenderer>().color = Color.white; 
                }
                else
                {
                    button.GetComponent<SpriteRenderer>().color = Color.gray;
                }
                break;
            case 14:
                // Toggles music with the same white-for-on and gray-for-off tint. This case also
                // needs the button object.
                SoundManager.OnMusic();
                if (SoundManager.isMusic)
                {
                    button.GetComponent<SpriteRenderer>().color = Color.white;
                }
                else
                {
                    button.GetComponent<SpriteRenderer>().color = Color.gray;
                }
                break; 
            
          
           
        }
    }

    
}
