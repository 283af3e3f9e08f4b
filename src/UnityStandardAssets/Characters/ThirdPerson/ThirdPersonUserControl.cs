/*
 * Drives a bird courtship game from gamepad input: a per-frame state machine steps from an intro
 * through a tutorial screen and a READY/GO countdown into the main loop, and finally an end state
 * that records the score. In the main loop, each fresh button press or axis deflection raises a 0
 * to 100 meter, less a demerit for every copy of the same input still in a short sliding window,
 * and the meter decays over time. The meter's zone sets how fast points accrue and the emission
 * colour of the bird material. Enough points trigger a woo on the scene's LadyBirdScript, and the
 * target rises after each woo. In every state, stick, trigger and bumper input is smoothed into
 * animator parameters for wings, neck and ducking.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Audio;
using UnityStandardAssets.CrossPlatformInput;

using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Linq;
using System.Xml.XPath;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    /// <summary>
    /// Unity adds a ThirdPersonCharacter to the object if one is missing when this component is
    /// added.
    /// </summary>
    [RequireComponent(typeof (ThirdPersonCharacter))]
	public class ThirdPersonUserControl : MonoBehaviour
	{
        public Animator leafAnimator;
        /// <summary>
        /// States run in declaration order, because Update and MainLoop advance with gamestate +=
        /// 1, so reordering or inserting values changes the flow.
        /// </summary>
        public enum GAME_STATE
        {
            INTRO,
            TUTORIAL_TIME,
            TIMER,
            MAIN_GAME_LOOP,
            END
        };
        /// <summary>
        /// Each animator gets its SpeedModifier float set to meter / 100 on every main-loop frame,
        /// so it runs from 0 at an empty meter to 1 at a full one.
        /// </summary>
        public Animator[] MeterAnimations;

        /// <summary>
        /// The three tutorial textures are drawn only during TUTORIAL_TIME and placed by their own
        /// pixel size: game info at top centre, buttons at the right edge, chest at bottom centre.
        /// </summary>
        public Texture chestTutorial;
        public Texture buttonTutorial;
        public Texture gameInfo;

        /// <summary>
        /// Hop targets for the bird's parent transform: Start places it at index 0, and MainLoop
        /// steps one index forward or back, wrapping at both ends, so the array needs at least one
        /// element.
        /// </summary>
        public Transform[] hoppingPoints;
        public Color defaultWhite;
        public Color defaultGreen;
        public Color emissiveGreen;
        public Color defaultRed;
        /// <summary>
        /// Its _EmissionColor is written on every main-loop frame with the smoothed zone colour.
        /// </summary>
        public Material birdMat;
        /// <summary>
        /// READY and GO are drawn during TIMER, chosen by how much of introTimer is left.
        /// </summary>
        public Sprite READY;
        public Sprite GO;
        /// <summary>
        /// One clip is picked at random for each caw, so the list must not be empty, because
        /// Random.Range(0, Count) indexes into it.
        /// </summary>
        public List<AudioClip> caws;

	    /// <summary>
	    /// Courtship meter, clamped to 0..100 at the end of every MainLoop frame.
	    /// </summary>
	    private float meter = 0f;
		/// <summary>
		/// On GetButtonDown in the main loop, each of these adds buttonPoints to the meter, less
		/// the window penalty.
		/// </summary>
		private string[] buttons = new string[8] {"GamepadA", "GamepadB", "GamepadX", "GamepadY", "GamepadLB", "GamepadRB", "ThumbstickLeft", "ThumbstickRight"};
		/// <summary>
		/// Axes score once per deflection through currentlyPressed. Order matters because index 4
		/// is treated as a combined trigger axis: a positive value is tracked as GamepadLT and a
		/// negative one as GamepadRT.
		/// </summary>
		private string[] axis = new string[7] {"HorizontalRight", "HorizontalLeft", "VerticalRight", "VerticalLeft", "GamepadLT", "DpadX", "DpadY"};
        /// <summary>
        /// Capacity of the trackedButtons window; when it is full, the oldest entry is dropped
        /// before a new one is added.
        /// </summary>
        public int amountOfTrackedButtons;
        public int ladyWooed;
        /// <summary>
        /// Each woo raises the point target by this amount: with ladyWooed 100 and this at 50, woos
        /// come at 100, then 150, then 200 points, counted from zero after each woo.
        /// </summary>
        public int addedPointsTillTimeLadyWooed;
        public int LadiesWooed;
        /// <summary>
        /// Steady meter decay per second, applied after all input scoring in MainLoop.
        /// </summary>
        public float meterDownPerSecond;
        /// <summary>
        /// Lerp rate per second for the animator parameters; the emission colour eases at a third
        /// of this rate.
        /// </summary>
        public float animationSmoothness;
        private Animator m_Animator;
        private Renderer rend;
        private GAME_STATE gamestate;
        private Shader defaultShader;
        private Shader colorShifted;
        private Color currentColor;
        private Color targetColor;
        private bool ducking = false;
        private float duckDir = 0f;
        public float currentPoints = 0f;
        /// <summary>
        /// Points per second for the normal, sweet and danger zones of the meter.
        /// </summary>
        public float normalPointsPerSecond;  
        public float sweetPointsPerSecond;
        public float dangerPointsPerSecond;
        /// <summary>
        /// Upper bounds of the meter zones, tested from zeroZone upward in MainLoop, so each bound
        /// only matters above the ones before it; no points accrue above higherNormalZone.
        /// </summary>
        public int zeroZone;
        public int lowerNormalZone;
        public int sweetSpot;
        public int higherNormalZone;
        /// <summary>
        /// True while the meter sits in the sweet zone. MainLoop reads it before recomputing it, so
        /// at that read it holds the previous frame's result.
        /// </summary>
        public bool sweetspot = false;
        /// <summary>
        /// Subtracted once for every copy of the same input already in the window: with
        /// buttonPoints 10 and demeritPoints 3, a press with two earlier copies adds 4.
        /// </summary>
        public float demeritPoints;
        public int axisPoints;
        public int buttonPoints;

        //Hopping Around
        private float hopTimer = 0f;
        /// <summary>
        /// Seconds left in the current hop, counting down from maxTimeToHop. While it is positive,
        /// MainLoop interpolates the parent between the start and target pose.
        /// </summary>
        private float timeToHop;
        private float maxTimeToHop;
        private int currentHopPosition;
        private Vector3 targetPosition;
        private Quaternion targetRotation;
        private Vector3 startPosition;
        private Quaternion startRotation;
        
        //Bird get bored.
        public float secondsTillBirdIsBored;
        /// <summary>
        /// Counts up during play and is reset by either a woo or a boredom report.
        /// </summary>
        private float boredTimer;


        //Intro timing
        private float introTimer;
        public float timeInTutorial;


        /// <summary>
        /// Mixer holding the Intro/Outro and Game snapshots that Update blends between.
        /// </summary>
        public AudioMixer AM;

		/// <summary>
		/// Sliding window of recent scored inputs, oldest first; repeated entries lower both the
		/// meter gain and the caw pitch.
		/// </summary>
		public List<string> trackedButtons;
		/// <summary>
		/// Axes currently held away from zero, so a held stick or trigger scores only on the frame
		/// it leaves zero.
		/// </summary>
		public List<string> currentlyPressed;

        private AudioSource sourceOfAudio;
        /// <summary>
        /// Smoothed animator inputs: 0 is neck X, 1 and 2 the right wing, 3 and 4 the left wing,
        /// and 5 neck Y from the bumpers.
        /// </summary>
        private float[] currentDirection = new float [6];

	    private void OnGUI()
	    {
            // A clear background leaves only the textures of the READY and GO boxes visible.
            GUI.backgroundColor = Color.clear;

	        if (gamestate == GAME_STATE.TUTORIAL_TIME)
	        {


                GUI.DrawTexture(new Rect(Screen.width / 2 - gameInfo.width / 2, 0, gameInfo.width, gameInfo.height), gameInfo);
                GUI.DrawTexture(new Rect(Screen.width - buttonTutorial.width, Screen.height / 2 - (buttonTutorial.height / 2), buttonTutorial.width, buttonTutorial.height), buttonTutorial);
                GUI.DrawTexture(new Rect(Screen.width / 2 - chestTutorial.width / 2, Screen.height - chestTutorial.height, chestTutorial.width, chestTutorial.height), chestTutorial);
            }

	        if (gamestate == GAME_STATE.TIMER)
	        {
	            // introTimer is 3 on entering TIMER, so READY shows for about 2.4 seconds and GO
	            // for the last 0.6.
	            if (introTimer > 0.6f)
	            {
                    GUI.Box(new Rect(Screen.width / 2 - READY.texture.width / 2, Screen.height / 2 - READY.texture.height / 2, READY.texture.width, READY.texture.height), READY.texture); 
                }
                else if (introTimer > 0f)
	            {
                    GUI.Box(new Rect(Screen.width / 2 - GO.texture.width / 2, Screen.height / 2 - GO.texture.height / 2, GO.texture.width, GO.texture.height), GO.texture);
                }

	        }
	    }

        // Use this for initialization
        private void Start()
		{
            // Hop duration in seconds.
            maxTimeToHop = 0.2f;
            sourceOfAudio = new AudioSource();
		    gamestate = GAME_STATE.INTRO;
            LadiesWooed = 0;

            rend = GetComponentInChildren<Renderer>();
            defaultShader = rend.material.shader;

            // Seeding the smoothed values from the current input keeps the first Update from
            // easing in from zero. The trigger axis is mapped from -1..1 to 0..1, so an axis value
            // of 0 gives 0.5.
            currentDirection[0] = (CrossPlatformInputManager.GetAxis("GamepadLT") + 1) / 2;
            currentDirection[1] = CrossPlatformInputManager.GetAxis("HorizontalRight");
            currentDirection[2] = CrossPlatformInputManager.GetAxis("VerticalRight");
            currentDirection[3] = CrossPlatformInputManager.GetAxis("HorizontalLeft");
            currentDirection[4] = CrossPlatformInputManager.GetAxis("VerticalLeft");

            m_Animator = GetComponent<Animator>();

            // The bird's parent, not this object, is moved, which matches currentHopPosition's
            // default of 0.
            transform.parent.transform.position = hoppingPoints[0].position;
            transform.parent.transform.rotation = hoppingPoints[0].rotation;

        }

        /// <summary>
        /// Reports a woo to the GameManager's LadyBirdScript, restarts the boredom timer and raises
        /// the woo count. That count both lifts the next point target and is the score saved at the
        /// end.
        /// </summary>
        private void ladyFlyAway()
        {
            GameObject.Find("GameManager").GetComponent<LadyBirdScript>().BirdWooed();
            boredTimer = 0;
            LadiesWooed++;
        }

        /// <summary>
        /// Reports boredom to LadyBirdScript and restarts the timer; points and the woo count are
        /// left unchanged.
        /// </summary>
        private void ladyBored()
        {
            GameObject.Find("GameManager").GetComponent<LadyBirdScript>().BirdBored();
            boredTimer = 0;
        }
        
        /// <summary>
        /// Runs one frame of play in this order: hopping, meter-driven animation and drum speed,
        /// boredom, emission colour, woo check, point accrual by zone, caws, input scoring, then
        /// meter decay and clamping.
        /// </summary>
        private void MainLoop()
        {
            // When no spawned birds remain, the state moves to END, but the rest of this frame
            // still runs.
            if (GameObject.Find("GameManager").GetComponent<LadyBirdScript>().spawnedBirds.Count <= 0)  
                this.gamestate += 1;

            hopTimer += Time.deltaTime;
            // Every two seconds the bird gets a coin flip to hop, and a second flip picks the
            // direction.
            if (hopTimer > 2f)
            {
                hopTimer = 0;
                if (UnityEngine.Random.Range(0f, 1f) > 0.5f)
                {
                    if (UnityEngine.Random.Range(0f, 1f) > 0.5f)
                    {
                        // Going forward wraps from the last point to index 0; going backward, in
                        // the branch below, wraps from 0 to the last point.
                        if (currentHopPosition < hoppingPoints.Length - 1)
                        {
                            currentHopPosition += 1;
                            targetPosition = hoppingPoints[currentHopPosition].position;
                            targetRotation = hoppingPoints[currentHopPosition].rotation;
                        }
                        else
                        {
                            currentHopPosition = 0;
                            targetPosition = hoppingPoints[0].position ;
                            targetRotation = hoppingPoints[0].rotation;
                        }
                    }
                    else
                    {
                        if (currentHopPosition > 0)
                        {
                            currentHopPosition -= 1;
                            targetPosition = hoppingPoints[currentHopPosition].position;
                            targetRotation = hoppingPoints[currentHopPosition].rotation;
                        }
                        else
                        {
                            currentHopPosition = hoppingPoints.Length - 1;
                            targetPosition = hoppingPoints[hoppingPoints.Length - 1].position;
                            targetRotation = hoppingPoints[hoppingPoints.Length - 1].rotation;
                        }

                    }
                    this.timeToHop = maxTimeToHop;

                    // Start values are captured when the hop begins so the interpolation has fixed
                    // endpoints.
                    startPosition = transform.parent.transform.position;
                    startRotation = transform.parent.transform.rotation;
                    m_Animator.SetTrigger("BirdHop");
                }
            }

            if (timeToHop > 0)
            {
                // 1 - 1 / (maxTimeToHop / timeToHop) equals 1 - timeToHop / maxTimeToHop, which
                // rises from 0 toward 1 as the hop runs: with 0.1 of 0.2 seconds left it is 0.5,
                // halfway.
                transform.parent.transform.position = Vector3.Lerp(startPosition, targetPosition, 1 - 1 / (maxTimeToHop / timeToHop));
                transform.parent.transform.rotation = Quaternion.Lerp(startRotation, targetRotation, 1 - 1 / (maxTimeToHop / timeToHop));
                timeToHop -= Time.deltaTime;
            }

            for (int i = 0; i < MeterAnimations.Length; i++)
            {
                MeterAnimations[i].SetFloat("SpeedModifier", meter/ 100);
            }
            GameObject.Find("CameraParent").GetComponent<Animator>().SetFloat("SpeedModifier", meter / 100);
            GameObject.Find("PFXManager").GetComponent<Animator>().SetFloat("SpeedModifier", meter / 100);

            foreach (AudioSource audio in GameObject.Find("AmbientSFX").GetComponents<AudioSource>())
            {
                if (audio.clip.name == "Drums")
                {
                    // Drum pitch goes from 1 at an empty meter to 1.5 at a full one: a meter of 60
                    // gives 1.3.
                    audio.pitch = 1 + (meter / 100) / 2;
                }
            }

            
            boredTimer += Time.deltaTime;
            // Caw pitch is reset to 1 each frame before any caw lowers it, so reductions never
            // stack across frames.
            GetComponent<AudioSource>().pitch = 1f;
            if (boredTimer > secondsTillBirdIsBored)
            {
                ladyBored();

            }

            // Colour eases toward targetColor at a third of animationSmoothness per second, with
            // alpha set to 0.
            currentColor = new Color(
                       Mathf.Lerp(currentColor.r, targetColor.r, animationSmoothness / 3 * Time.deltaTime),
                       Mathf.Lerp(currentColor.g, targetColor.g, animationSmoothness / 3 * Time.deltaTime),
                       Mathf.Lerp(currentColor.b, targetColor.b, animationSmoothness / 3 * Time.deltaTime),
                       0
                    );
            birdMat.SetColor("_EmissionColor", currentColor);

            // The target is checked before this frame's points are added, so a crossing is acted
            // on in the next frame; after a woo, points restart from 0.
            if (currentPoints >= ladyWooed + (addedPointsTillTimeLadyWooed * LadiesWooed))
            {

                ladyFlyAway();
                currentPoints = 0;
            }

            // The zone chain below overwrites targetColor in every branch except the zero zone.
            if (sweetspot)
            {
                targetColor = emissiveGreen;
            }

          

            sweetspot = false;
            // Zones are tested from the lowest bound up, and only the first match applies: with
            // bounds 10, 40, 60 and 80, a meter of 50 is in the sweet zone, 70 in the danger zone,
            // and 90 earns no points.
            if (meter <= zeroZone)
            {
                currentPoints += 0;
            }
            else if (meter <= lowerNormalZone)
            {
                currentPoints += normalPointsPerSecond * Time.deltaTime;
                // Colour blends from white toward green as the meter nears lowerNormalZone: a
                // meter of 20 with a bound of 40 sits halfway.
                targetColor = Color.Lerp(defaultWhite, defaultGreen, meter / lowerNormalZone);
            }
            else if (meter <= sweetSpot)
            {
                sweetspot = true;
                currentPoints += sweetPointsPerSecond * Time.deltaTime;
                targetColor = Color.green;
            }
            else if (meter <= higherNormalZone)
            {
                targetColor = defaultRed;
                currentPoints += dangerPointsPerSecond * Time.deltaTime;
            }
            else if (meter > higherNormalZone)
            {
                currentPoints += 0;
                targetColor = defaultRed;
            }

            // Copies are counted before the buttons loop below adds this press to the window, so
            // the press itself is not counted.
            if (CrossPlatformInputManager.GetButtonDown("ThumbstickLeft") || CrossPlatformInputManager.GetButtonDown("ThumbstickRight"))
            {
                float speedDecrease = 0;
                int copiesInWindow = 0;
                // Each stick click counts its own copies in the window. Every copy lowers the caw
                // pitch by 0.2, so one copy plays at 0.8.
                for (int i = 0; i < trackedButtons.Count; i++)
                {
                    // If both sticks are clicked in the same frame, only ThumbstickLeft copies are
                    // counted.
                    if (trackedButtons[i] == (CrossPlatformInputManager.GetButtonDown("ThumbstickLeft") ? "ThumbstickLeft" : "ThumbstickRight"))
                    {
                        copiesInWindow++;
                    }
                }
                for (int i = 0; i < copiesInWindow; i++)
                {
                    speedDecrease += 0.2f;
                }
                int rand = UnityEngine.Random.Range(0,caws.Count);
                // Stop cuts off any caw still playing before the lower-pitched one starts.
                GetComponent<AudioSource>().Stop();
                GetComponent<AudioSource>().pitch -= speedDecrease;
                GetComponent<AudioSource>().PlayOneShot(caws[rand]);
            }
            // Releasing a stick caws as well, with copies counted the same way as for the press.
            if (CrossPlatformInputManager.GetButtonUp("ThumbstickLeft") || CrossPlatformInputManager.GetButtonUp("ThumbstickRight"))
            {
                float speedDecrease = 0;
                int copiesInWindow = 0;
                for (int i = 0; i < trackedButtons.Count; i++)
                {
                    if (trackedButtons[i] == (CrossPlatformInputManager.GetButtonUp("ThumbstickLeft") ? "ThumbstickLeft" : "ThumbstickRight"))
                    {
                        copiesInWindow++;
                    }
                }
                for (int i = 0; i < copiesInWindow; i++)
                {
                    speedDecrease += 0.2f;
                }
                int rand = UnityEngine.Random.Range(0, caws.Count);
                GetComponent<AudioSource>().Stop();
                GetComponent<AudioSource>().pitch -= speedDecrease;
                GetComponent<AudioSource>().PlayOneShot(caws[rand]);
            }

            // Bumper presses caw with the pitch lowered by their own copies in the window, and
            // they also score through the buttons loop below.
            if (CrossPlatformInputManager.GetButtonDown("GamepadRB"))
            {
                float speedDecrease = 0;
                int copiesInWindow = 0;
                for (int i = 0; i < trackedButtons.Count; i++)
                {
                    if (trackedButtons[i] == "GamepadRB")
                    {
                        copiesInWindow++;
                    }
                }
                for (int i = 0; i < copiesInWindow; i++)
                {
                    speedDecrease += 0.2f;
                }
                int rand = UnityEngine.Random.Range(0, caws.Count);
                GetComponent<AudioSource>().Stop();
                GetComponent<AudioSource>().pitch -= speedDecrease;
                GetComponent<AudioSource>().PlayOneShot(caws[rand]);
            }
            if (CrossPlatformInputManager.GetButtonDown("GamepadLB"))
            {
                float speedDecrease = 0;
                int copiesInWindow = 0;
                for (int i = 0; i < trackedButtons.Count; i++)
                {
                    if (trackedButtons[i] == "GamepadLB")
                    {
                        copiesInWindow++;
                    }
                }
                for (int i = 0; i < copiesInWindow; i++)
                {
                    speedDecrease += 0.2f;
                }
                int rand = UnityEngine.Random.Range(0, caws.Count);
                GetComponent<AudioSource>().Stop();
                GetComponent<AudioSource>().pitch -= speedDecrease;
                GetComponent<AudioSource>().PlayOneShot(caws[rand]);
            }

            // Scores each newly pressed button: buttonPoints less demeritPoints per earlier copy
            // in the window, after which the press joins the window and the oldest entry is
            // dropped when it is full.
            for (int i = 0; i < buttons.Length; i++)
            {
                if (CrossPlatformInputManager.GetButtonDown(buttons[i]))
                {
                    int currentButtonAmount = 0;
                    for (int j = 0; j < trackedButtons.Count; j++)
                    {
                        if (trackedButtons[j] == buttons[i]) 
                            currentButtonAmount++;
                    }
                    float penalty = 0;
                    for (int j = 0; j < currentButtonAmount; j++)
                    {
                        penalty += demeritPoints;
                    }

                    meter += buttonPoints - penalty;
                    if (trackedButtons.Count >= this.amountOfTrackedButtons)
                        trackedButtons.RemoveAt(0);
                    trackedButtons.Add(buttons[i]);
                }
            }
            // Axes score only on the frame they leave zero; a match in currentlyPressed means the
            // axis was already held.
            for (int i = 0; i < axis.Length; i++)
            {
                if (CrossPlatformInputManager.GetAxis(axis[i]) != 0)
                {
                    bool isThere = false;
                    for (int j = 0; j < currentlyPressed.Count; j++)
                    {
                        if (axis[i] == currentlyPressed[j])
                        {
                            isThere = true;
                            break;
                        }
                            
                    }
                    if (!isThere)
                    {
                        currentlyPressed.Add(axis[i]);
						// axis[4] is GamepadLT, read as one trigger axis whose sign picks which
						// trigger is tracked. Trigger presses also caw, with the pitch lowered by
						// 0.2 per copy.
						if (axis[i] == axis[4])
						{
						    if (CrossPlatformInputManager.GetAxis(axis[i]) > 0)
						    {

						        int currentButtonAmount = 0;
						        for (int j = 0; j < trackedButtons.Count; j++)
						        {
						            if (trackedButtons[j] == "GamepadLT")
						                currentButtonAmount++;
						        }
						        float penalty = 0;
						        float speedDecrease = 0;
                                for (int j = 0; j < currentButtonAmount; j++)
                                {
                                    penalty += demeritPoints;
                                    speedDecrease += 0.2f;
                                }
						        meter += buttonPoints - penalty;
                                
                                int rand = UnityEngine.Random.Range(0, caws.Count);
                                GetComponent<AudioSource>().Stop();
                                GetComponent<AudioSource>().pitch -= speedDecrease;
                                GetComponent<AudioSource>().PlayOneShot(caws[rand]);
                               

						        if (trackedButtons.Count >= this.amountOfTrackedButtons)
						            trackedButtons.RemoveAt(0);
						        trackedButtons.Add("GamepadLT");
						    }
						    else if(CrossPlatformInputManager.GetAxis(axis[i]) < 0)
						    {

						        // A negative value is counted and recorded as GamepadRT, a name
						        // that is not in the axis list.
						        int currentButtonAmount = 0;
						        for (int j = 0; j < trackedButtons.Count; j++)
						        {
						            if (trackedButtons[j] == "GamepadRT")
						                currentButtonAmount++;
						        }
						        float penalty = 0;
						        float speedDecrease = 0;
						        for (int j = 0; j < currentButtonAmount; j++)
						        {
						            penalty += demeritPoints;
						            speedDecrease += 0.2f;
						        }
						        meter += buttonPoints - penalty;

						        int rand = UnityEngine.Random.Range(0, caws.Count);
						        GetComponent<AudioSource>().Stop();
						        GetComponent<AudioSource>().pitch -= speedDecrease;
						        GetComponent<AudioSource>().PlayOneShot(caws[rand]);

						        if (trackedButtons.Count >= this.amountOfTrackedButtons)
						            trackedButtons.RemoveAt(0);
						        trackedButtons.Add("GamepadRT");
						    }
						}

                        else
						{
							int currentAxisAmount = 0;
							for (int j = 0; j < trackedButtons.Count; j++)
							{
								if (trackedButtons[j] == axis[i])
									currentAxisAmount++;
							}


							float penalty = 0;
							for (int j = 0; j < currentAxisAmount; j++)
							{
								penalty += demeritPoints;
							}


							// Stick deflections use axisPoints instead of buttonPoints, with the
							// same per-copy demerit.
							meter += axisPoints - penalty;
							if (trackedButtons.Count >= this.amountOfTrackedButtons)
								trackedButtons.RemoveAt(0);
							trackedButtons.Add(axis[i]);
						}
					}
				}
                else
                {
                    // An axis back at zero is removed from currentlyPressed so that its next
                    // deflection scores again.
                    if (currentlyPressed.Count > 0)
                    {
                        for (int j = 0; j < currentlyPressed.Count; j++)
                        {
                            if (axis[i] == currentlyPressed[j])
                            {
                                currentlyPressed.Remove(axis[i]);
                            }
                        }
                    }
                }
            }

            //This sets the beepiness to normal.
            bool SetBeepinessNormal = false;
            // While any trigger or bumper entry is in the window, the caw pitch is put back to 1
            // at the end of the frame.
            for (int i = 0; i < trackedButtons.Count; i++)
            {
                if(trackedButtons[i] == "GamepadLT" || trackedButtons[i] == "GamepadRT" || trackedButtons[i] == "GamepadRB" || trackedButtons[i] == "GamepadLB")
                {
                    SetBeepinessNormal = true;
                    break;
                }
            }
            if (SetBeepinessNormal)
                GetComponent<AudioSource>().pitch = 1f;

            // Decay runs after input scoring and before the clamp, so the meter ends each frame
            // within 0..100.
            meter -= meterDownPerSecond * Time.deltaTime;

            if (meter < 0)
            {
                meter = 0f;
            }

            if (meter > 100f)
                meter = 100f;
        }

        /// <summary>
        /// Passes the woo count to HighScoreNew on this object; Update calls this on every frame
        /// spent in END.
        /// </summary>
        private void End()
        {
		    GetComponent<HighScoreNew>().SetHighScore(LadiesWooed);     
        }

        // Update is called once per frame
        private void Update()
		{
		    // The two snapshot weights default to full Intro/Outro; only the TIMER branch switches
		    // them to full Game.
		    AudioMixerSnapshot[] snapshots = new AudioMixerSnapshot[2];
		    float[] weight = new float[2];
		    snapshots[0] = AM.FindSnapshot("Intro/Outro");
		    snapshots[1] = AM.FindSnapshot("Game");

		    weight[0] = 1f;
		    weight[1] = 0f;
            switch (gamestate)
            {
                // INTRO lasts one frame: it starts the menu animation, snaps the mixer to
                // Intro/Outro in 0.01 seconds and moves on to the tutorial.
                case GAME_STATE.INTRO:
                    leafAnimator.SetTrigger("MenuStart");
                    AM.TransitionToSnapshots(snapshots, weight, 0.01f);
                    introTimer = timeInTutorial;
                    this.gamestate += 1;  
                    break;
                case GAME_STATE.TUTORIAL_TIME:
                    
                    // Only GamepadA leaves the tutorial. The countdown below does not end the
                    // state, and introTimer is overwritten with 3 for the READY/GO timer.
                    if (CrossPlatformInputManager.GetButtonDown("GamepadA"))
                    {
                        leafAnimator.SetTrigger("GameStart");
                        this.gamestate += 1;
                        this.introTimer = 3f;
                    }
                    if (introTimer > 0f)
                    {
                        introTimer -= Time.deltaTime;
                    }
                    break;
                
                case GAME_STATE.TIMER:  

                    // After the 3-second countdown, the mix fades to the Game snapshot over 2
                    // seconds and the main loop starts.
                    if (introTimer > 0f)
                    {
                        introTimer -= Time.deltaTime;
                        
                    }
                    else
                    {
                        weight[0] = 0f;
                        weight[1] = 1f;
                        AM.TransitionToSnapshots(snapshots, weight, 2f);
                        this.gamestate += 1;
                    }
                    break;
                case GAME_STATE.MAIN_GAME_LOOP:
                    MainLoop();
                    break;
                // END has no exit, so the fade, the GameOver trigger and the score call repeat on
                // every frame.
                case GAME_STATE.END:
                    weight[0] = 1f;
                    weight[1] = 0f;
                    AM.TransitionToSnapshots(snapshots, weight, 2f);
                    leafAnimator.SetTrigger("GameOver");
                    End();
                    break;
                default:
                    break;
            }

            // The posing input below runs in every state, including intro and end; clicking either
            // stick ducks the head until it is released.
            if (CrossPlatformInputManager.GetButtonDown("ThumbstickLeft"))
            {
                ducking = true;
            }
            if (CrossPlatformInputManager.GetButtonUp("ThumbstickLeft"))
            {
                ducking = false;
            }

            if (CrossPlatformInputManager.GetButtonDown("ThumbstickRight"))
            {
                ducking = true;
            }
            if (CrossPlatformInputManager.GetButtonUp("ThumbstickRight"))
            {
                ducking = false;
            }

            // duckDir is the neck's Y target: 1 for RB, -1 for LB and 0 on release, so releasing
            // either bumper zeroes it even while the other is still held.
            if (CrossPlatformInputManager.GetButtonDown("GamepadRB"))
            {
                duckDir = 1;
            }
            if (CrossPlatformInputManager.GetButtonUp("GamepadRB"))
            {
                duckDir = 0;
            }

            if (CrossPlatformInputManager.GetButtonDown("GamepadLB"))
            {
                duckDir = -1;
            }
            if (CrossPlatformInputManager.GetButtonUp("GamepadLB"))
            {
                duckDir = 0;
            }

            // Each value moves a fraction animationSmoothness * deltaTime toward its input per
            // frame: a rate of 10 at 60 frames per second closes about a sixth of the gap each
            // frame.
            currentDirection[0] = Mathf.Lerp(currentDirection[0],
                                (CrossPlatformInputManager.GetAxis("GamepadLT") + 1) / 2, animationSmoothness * Time.deltaTime
                                );
            currentDirection[1] = Mathf.Lerp(currentDirection[1],
                                    CrossPlatformInputManager.GetAxis("HorizontalRight"), animationSmoothness * Time.deltaTime
                                    );
            currentDirection[2] = Mathf.Lerp(currentDirection[2],
                                    CrossPlatformInputManager.GetAxis("VerticalRight"), animationSmoothness * Time.deltaTime
                                    );
            currentDirection[3] = Mathf.Lerp(currentDirection[3],
                                    CrossPlatformInputManager.GetAxis("HorizontalLeft"), animationSmoothness * Time.deltaTime
                                    );
            currentDirection[4] = Mathf.Lerp(currentDirection[4],
                                CrossPlatformInputManager.GetAxis("VerticalLeft"), animationSmoothness * Time.deltaTime
                                );
            currentDirection[5] = Mathf.Lerp(currentDirection[5],
                                duckDir, animationSmoothness * Time.deltaTime
                                );
            m_Animator.SetFloat("NeckX", currentDirection[0]);
            m_Animator.SetFloat("RightWingX", currentDirection[1]);
            // Right wing Y and left wing X are negated before they reach the animator.
            m_Animator.SetFloat("RightWingY", -currentDirection[2]);
            m_Animator.SetFloat("LeftWingX", -currentDirection[3]);
            m_Animator.SetFloat("LeftWingY", currentDirection[4]);
            m_Animator.SetFloat("NeckY", currentDirection[5]);
            m_Animator.SetBool("DuckHead", ducking);
        }
    }
}
