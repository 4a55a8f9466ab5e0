/*
 * A capturable flag point. Start caches one child model per Side, the HUD capture panel and this
 * flag's Value, then runs CheckCapturing every second. CheckCapturing scans a 10-unit sphere for
 * Entities of other sides: it picks a capturer that CanCapture this flag and resets progress, or
 * cancels the capture when opposing sides meet or nobody qualifies. Update adds elapsed seconds to
 * captureValue while a capturer is set, and when its percentage reaches 1 it hands the flag to the
 * capturer's side. On capture it also toggles the child Spawners, plays effects and broadcasts
 * OnFlagCaptured.
 */
using UnityEngine;
using UnityEngine.UI;

public class Flag : Entity {

    public GameObject capturedParticlesPrefab;

    private Image captureImage;
	private GameObject captureHudObject;
	private ChangeScaleByComponent captureScale;

    private Value captureValue;
    private Entity capturer;
    private AudioSource captureAudio;
	
	private GameObject[] flagTypes;

    // Use this for initialization
    void Start () {
		// Indexed by Side (Neutral 0, Ally 1, Ministry 2); the three child objects must exist
		// under these names.
		flagTypes = new GameObject[3];

		flagTypes [(int)Side.Neutral]  = this.gameObject.transform.Find ("NeutralFlag").gameObject;
		flagTypes [(int)Side.Ministry] = this.gameObject.transform.Find ("EnemyFlag").gameObject;
		flagTypes [(int)Side.Ally]     = this.gameObject.transform.Find ("AllyFlag").gameObject;

        captureImage = GetComponentInChildren<Image>();
        captureImage.enabled = false;
		captureAudio = GetComponentInChildren<AudioSource>();
		captureHudObject = GameObject.FindGameObjectWithTag ("HUD").transform.Find ("Capture").gameObject;
		captureHudObject.SetActive (false);
		captureScale = captureHudObject.GetComponentInChildren<ChangeScaleByComponent> ();
        captureValue = GetComponent<Value>();
        captureImage.enabled = false;
		InvokeRepeating ("CheckCapturing", 1, 1);
		UpdateFlags ();
    }

	private void UpdateFlags()
	{
		// Leaves only the model of the current owner's side active.
		for (int i = 0; i < flagTypes.Length; i++) {
			flagTypes [i].SetActive (i == (int)this.side);
		}
	}
    // Update is called once per frame
    void Update () {
        if (capturer != null)
        {
            captureValue.value += Time.deltaTime;

            if(captureValue.percentage >= 1f)
            {
                if(capturer.side == Side.Ally)
                {
                    captureHudObject.SetActive(false);
                }

				// Spawners under the flag run only while the Ministry owns it.
				foreach (Spawner spawner in GetComponentsInChildren<Spawner> ()) {
					spawner.enabled = capturer.side == Side.Ministry;
				}

                GameObject particle = Instantiate(capturedParticlesPrefab);
                particle.transform.SetParent(transform,false);
                captureAudio.Play();
                // The side must change before UpdateFlags so the new owner's model is the one
                // shown.
                this.side = capturer.side;
                capturer = null;
                captureImage.enabled = false;
                gameObject.BroadcastMessage("OnFlagCaptured", SendMessageOptions.DontRequireReceiver);
				UpdateFlags ();
            }
            
           
        }
    }

    private void CheckCapturing()
    {
        Entity checkedCapturer = null;
        bool capturerInRange = false;
        // Only Entity components on a collider's own GameObject are counted; the flag's own side
        // is skipped.
        Collider[] area = Physics.OverlapSphere(transform.position, 10);
        for (int i = 0; i < area.Length; i++)
        {
            Entity entity = area[i].gameObject.GetComponent<Entity>();
            if (entity == null || entity.side == this.side)
                continue;
            if(entity == capturer)
            {
                // The current capturer still in range keeps the capture going, unless an opposing
                // side is in range too.
                capturerInRange = true;
                continue;
            }else if( capturer != null && capturer.side != entity.side)
            {
                CancelCapture();
                return;
            }
           
            // When several entities qualify, the last one found in the overlap list becomes the
            // candidate.
            if (entity.CanCapture(this))
                checkedCapturer = entity;
        }
        if (capturerInRange)
            return;

        if (checkedCapturer != null)
        {
            // Switching to a different capturer restarts progress from zero.
            if(this.side != checkedCapturer.side && capturer != checkedCapturer)
            {
                capturer = checkedCapturer;
                if(checkedCapturer is Player)
                {
					captureHudObject.SetActive(true);
					// Points the HUD capture bar at this flag's Value so it shows this capture's
					// progress.
					captureScale.value = GetComponent<Value>();
					captureImage.enabled = captureScale.enabled = true;
                }
                captureValue.value = 0;
            }
            
        }
        else
            CancelCapture();


        
    }

	/// <summary>
	/// The HUD is hidden only when the capturer being dropped is a Player; progress always resets.
	/// </summary>
	private void CancelCapture()
    {
		if (capturer is Player) {
			captureHudObject.SetActive (false);
			captureScale.enabled = captureImage.enabled = false;

		}
		captureValue.value = 0;
        capturer = null;
        
  
    }
    /// <summary>
    /// Flags can never be damaged.
    /// </summary>
    public override bool CanTakeDamageFrom(Entity other)
    {
        return false;
    }
}
