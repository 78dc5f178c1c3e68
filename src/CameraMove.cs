/*
 * Follows a target with a smoothed orthographic camera, zooms between two sizes and scrolls
 * parallax layers. Awake records the starting position and size and publishes the static Instance.
 * Grow and Shrink only change the size that Update eases toward. Each frame Update picks a target
 * height and lerps toward the target, and Move shifts the camera and pushes the parallax objects
 * against its horizontal motion.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour {

    private static CameraMove m_instance; 
    public Transform m_cameraTarget;
    public float smoothFactor = 0.1F;
    public float verticalOffset = 0.3F;

    [System.Serializable]
    public class ParralaxAsset
    {
        public GameObject m_object;
        public float m_depth;
    }


    public ParralaxAsset[] m_parralaxes;

    protected float m_smallSize;
    public float m_bigSize = 10F;
    protected float m_growToSize;
    public float m_growSpeed = 0.2F;
    protected Vector3 m_cameraDefaultPos;
    CharacterController m_controller;
    float m_targetY;
    float m_lastGroundedY;
    protected Camera m_camera;

    public static CameraMove Instance
    {
        get { return m_instance; }
    }

	// Use this for initialization
	void Awake () {	
        m_instance = this;
		// Store the default position this camera should be in
		m_cameraDefaultPos = transform.position;		
        m_camera = GetComponentInChildren<Camera>();
        m_smallSize = m_camera.orthographicSize;
        m_growToSize = m_smallSize;
	}
	
	// Update is called once per frame
	void Update () {
        m_camera.orthographicSize = Mathf.Lerp(m_camera.orthographicSize,
                                                m_growToSize,
                                                m_growSpeed*Time.deltaTime);

            if (m_cameraTarget)
            {
                m_controller = m_cameraTarget.GetComponent<CharacterController>();
            }
            // While grounded, the camera follows the target's height and records it. In the air it
            // follows only when the target drops below that last grounded height, so jumps do not
            // lift the camera.
            if (m_controller && m_controller.isGrounded)
            {
                m_targetY = m_cameraTarget.position.y;
                m_lastGroundedY = m_targetY;
            }
            if (m_controller && !m_controller.isGrounded)
            {
                if (m_cameraTarget.position.y < m_lastGroundedY)
                {
                    m_targetY = m_cameraTarget.position.y;
                }
            }
		// Only move if we have a target
		if(m_cameraTarget)
		{
			// Each frame closes smoothFactor of the gap, and the offset is added on top. With 0.1
			// and 0.3, the height settles where 0.1 of the gap cancels 0.3, which is 3 units above
			// the target height.
			Move(new Vector3(Mathf.Lerp(transform.position.x,m_cameraTarget.position.x,smoothFactor),
                Mathf.Lerp(transform.position.y,m_targetY,smoothFactor) + verticalOffset,
				m_cameraDefaultPos.z));
		}
	}
	
	private void Move(Vector3 move)
	{
		// Grab the delta between my current and next position
		Vector3 delta = move - transform.position;
		// Move to next position
		transform.position = move;

		// Move the parralax objects
        foreach (ParralaxAsset parralax in m_parralaxes)
        {
            // Layers move against the camera along x only, scaled by depth: a camera step of 2
            // with depth 0.5 moves the layer by -1.
            Vector3 otherMove = -delta;
            otherMove *= parralax.m_depth;
            otherMove.y = 0; otherMove.z = 0;
            parralax.m_object.transform.position += otherMove;
        }
	}

    public void Grow()
    {
        m_growToSize = m_bigSize;
    }

    public void Shrink()
    {
        m_growToSize = m_smallSize;
    }
}
