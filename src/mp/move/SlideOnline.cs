/*
 * Pushes a sliding player: MoveMentOnline.Move calls StartSlide when the crouch key is pressed
 * while running, which gives a downward impulse, arms SlideTimer and turns on the slide animations
 * on the body and weapon. While sliding, FixedUpdate pushes along the player's input each physics
 * step until StopSlide runs.
 */
using UnityEngine;



namespace mp.move
{
    public class SlideOnline : MonoBehaviour
    { 
        public Transform orinetation;
        public Transform PlayerObj;
        [SerializeField]
        private Animator anim;
        private Rigidbody rb;
        public MoveMentOnline Slided;
        public float MaxSlideTime;
        public float SlideForce;
        public float SlideTimer;
        public float SlideYScale ;
        public float StartYScale;
        

        public float horzionitalInput;
        public float verricalInput;

        public bool sliding;
        public void Start()
        {
            rb = GetComponent<Rigidbody>();
            Slided = GetComponent<MoveMentOnline>();
            StartYScale = PlayerObj.localScale.y;
        }
        public void StartSlide()
        {
            sliding = true;

            rb.AddForce(Vector3.down*5,ForceMode.Impulse);

            SlideTimer = MaxSlideTime;
            Slided.weapon.anim2.SetBool("slide", true);
            anim.SetBool("slide", true);
        }
        public void StopSlide()
        {
            sliding = false;
            // Clears MoveMentOnline.isSilde as well, keeping both components in step.
            Slided.isSilde = false;
            SlideTimer = 0;
            Slided.weapon.anim2.SetBool("slide", false);
            anim.SetBool("slide", false);
        }
        public void SlideMoveMent()
        {
            Vector3 Mainsliding = orinetation.forward * verricalInput + orinetation.right * horzionitalInput;

            if (SlideTimer <= 0)
            {
                StopSlide();
            }

            // Flat ground or not descending: push along input and spend the timer, so MaxSlideTime
            // 1 gives one second, since Time.deltaTime inside FixedUpdate is the fixed step.
            // Descending a slope: push along the slope without spending it, so the slide lasts
            // until the ground levels.
            if (!Slided.onSlope() || rb.velocity.y > -0.1f)
            {
                rb.AddForce(Mainsliding.normalized * SlideForce, ForceMode.Force);
                SlideTimer -= Time.deltaTime;
            }
            else
            {
                rb.AddForce(Slided.GetSlopeMoveDirection(Mainsliding) * SlideForce, ForceMode.Force);
            }
        }

        public void Update() //取得方向控制信息
        {
            horzionitalInput = Input.GetAxisRaw("Horziontal");
            verricalInput = Input.GetAxisRaw("Vertical");
        }

        public void FixedUpdate()
        {
            if (sliding)
            {
                SlideMoveMent();
            }
        }             
    } 
}
