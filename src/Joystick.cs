using UnityEngine;
using System.Collections;

/// <summary>
/// Easy drag and drop joystick. Attach it to a GUITexture and set the sensitivity value for it.
/// </summary>
[RequireComponent(typeof(GUITexture))]
public class Joystick: MonoBehaviour, ISideChangeable
{
	protected bool canBeUsed;
	//Gui texture of the joystick.
	protected GUITexture joystickGraphic;
	//Joystick deadzone.
	protected float deadzone;
	//Sensitivity range.
    public float sensitivity = 1.0f;
	//Use every axis?
	public bool useXAxis = true;
    public bool useYAxis = true;

    //Default joystick rect.
    protected Rect defaultRect = new Rect();

    //Touch input zone.
    protected Rect touchZone = new Rect();

    //Position of the finger when touched.
	protected Vector2 fingerDown = new Vector2();
	
	//Input.
	protected Vector2 input = new Vector2();
	
	protected bool left = true;
	
	protected int pow = 5;

    /// <summary>
    /// -1 means no finger is being tracked.
    /// </summary>
    protected int id = -1;
	
	//Initialzie.
    private void Awake()
    {
        useGUILayout = false;

        this.joystickGraphic = this.GetComponent<GUITexture>();
        this.defaultRect = this.joystickGraphic.pixelInset;

        this.adjustDefaultRect();

        // MenuModel.Instance must exist when this component awakes.
        this.deadzone = MenuModel.Instance.properties.joyDeadzone;

        this.hideJoystick();

        if (Race.Instance)
        {
            Race.Instance.addSideChangeableObject(this);
        }
    }
	
	protected virtual IEnumerator inputLoop()
	{
		while(this.canBeUsed)
		{
			// Only a touch that begins inside the zone is captured, and the first one found wins.
			if (this.id == -1)
			{
				foreach (Touch touch in Input.touches)
	        	{
					if (touchZone.Contains(touch.position) && touch.phase == TouchPhase.Began)
					{
						this.id = touch.fingerId;
						fingerDown = touch.position;
	                	this.moveJoystick(fingerDown);
	                	this.showJoystick();
						break;
					}
				}
			}
			else
			{
		    	foreach (Touch touch in Input.touches)
		    	{
					if (touch.fingerId == this.id)
					{
						this.moveJoystick(touch.position);
		    			// Hiding resets id to -1, so the next touch that begins can be captured.
		    			if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
		    			{
							this.hideJoystick();
		    			}
		    			else
		    			{
							this.readInput(touch.position);
						}
	            		break;
					}
		      	}
		    }

        	yield return null;
		}

		this.hideJoystick();
	}

    /// <summary>
    /// Adjusts the default rect in case the gui texture was positioned in the editor.
    /// </summary>
	public void adjustDefaultRect()
	{
		this.defaultRect = this.joystickGraphic.pixelInset;
	}

    public virtual void hideJoystick()
    {
        this.joystickGraphic.enabled = false;
        this.input = Vector2.zero;
        this.fingerDown = Vector2.zero;
        this.id = -1;
    }
    public virtual void showJoystick()
    {
        this.joystickGraphic.enabled = true;
    }

    public virtual void moveJoystick(Vector2 touch)
    {
        if (this.id != -1)
        {
            //Last position of the joystick.
		    Rect pixelRect = this.joystickGraphic.pixelInset;

		    Vector2 movePosition = touch;

		    //Movement on x axis.
		    if (this.useXAxis == true)
		    {
		        //Setting the x joystick range.
		        movePosition.x = Mathf.Clamp(movePosition.x, this.fingerDown.x - this.defaultRect.width / 2, this.fingerDown.x + this.defaultRect.width / 2);
		    }
		    else
		    {
		        movePosition.x = this.fingerDown.x;
		    }
		
		    //Movement on y axis.
		    if (this.useYAxis == true)
		    {
		        //Setting the y joystick range.
		        movePosition.y = Mathf.Clamp(movePosition.y, fingerDown.y - this.defaultRect.height / 2, this.fingerDown.y + this.defaultRect.height / 2);
		    }
		    else
		    {
		        movePosition.y = this.fingerDown.y;
		    }
		
		    //Setting the x,y joystick range.
		    pixelRect.center = movePosition;

            //Apply changes.
		    this.joystickGraphic.pixelInset = pixelRect;
        }
	}

	public virtual void readInput(Vector2 touch)
	{
		if (this.joystickGraphic.enabled)
		{
			//Movement on x axis.
		    if (this.useXAxis == true)
		    {
		        //Setting the input for x axis.
		        this.input.x = Mathf.Clamp((touch.x - this.fingerDown.x) / (this.defaultRect.width / 2), -1.0f, 1.0f);
		
		        //If the input is smaller than deadzone then...
                if (Mathf.Abs(input.x) < this.deadzone)
                {
                    //Then set it to 0.
                    this.input.x = 0;
                }
            }
		
		    //Movement on y axis.
		    if (this.useYAxis == true)
		    {
		        //Setting the input for y axis.
		        this.input.y = Mathf.Clamp((touch.y - this.fingerDown.y) / (this.defaultRect.height / 2), -1.0f, 1.0f);

                //If the input is smaller than deadzone then...
                if (Mathf.Abs(input.y) < this.deadzone)
                {
                    //Then set it to 0.
                    this.input.y = 0;
                }
            }
		}
	}

    //Getting all input, scaled by the sensitivity.
    public Vector2 getInput()
    {
        return this.input * this.sensitivity;
    }
	
	public Rect DefaultRect
	{
		get
		{
			return this.defaultRect;
		}
		set
		{
			this.defaultRect = value;
		}
	}

	public bool CanBeUsed
	{
		get { return this.canBeUsed; }
		// Every set starts a new loop. Setting false ends the loop within a frame and hides the
		// joystick.
		set
		{
			this.canBeUsed = value;
			
			StartCoroutine(this.inputLoop());
		}
	}
	
	protected virtual void side(bool left)
	{
		this.left = left;
		
		// The zone covers the bottom half of the screen in screen coordinates, on either its left
		// or its right half.
		this.touchZone.width = Screen.width / 2f;
		this.touchZone.height = Screen.height / 2f;
		this.touchZone.y = 0;
		
		if (left == true)
		{
			this.touchZone.x = 0;
		}
		else
		{
			this.touchZone.x = Screen.width - this.touchZone.width;
		}
	}

    public void setSide(bool left)
    {
        this.side(left);
    }
}
