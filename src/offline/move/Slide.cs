/*
 * Runs a timed slide on the player's rigidbody. MoveMent calls StartSlide and StopSlide, Update
 * reads the move axes, and FixedUpdate pushes through SlideMoveMent while sliding. Off a slope the
 * push follows the input and SlideTimer counts down. Going down a slope the push follows the
 * surface and the timer does not count. Stopping writes isSilde back to MoveMent and clears the
 * slide animation on both animators.
 */
using UnityEngine;

namespace offline.move
{
    public class Slide : MonoBehaviour
    {
        public Transform orinetation;
        public Transform PlayerObj;
        private Rigidbody rb;
        public MoveMent Slided;
        public weapon.weaponcontroller weapon;

        public float MaxSlideTime;
        public float SlideForce;
        public float SlideTimer;

        public float SlideYScale;
        public float StartYScale;

        //輸入
        public float horzionitalInput;
        public float verricalInput;

        public bool sliding;

        [SerializeField]
        private Animator anim;

        // Start is called before the first frame update
        public void Start()
        {
            rb = GetComponent<Rigidbody>(); //RigidBody來完成
            // MoveMent must be on this same object; this lookup replaces the Inspector value.
            Slided = GetComponent<MoveMent>();
            StartYScale = PlayerObj.localScale.y;
        }

        public void StartSlide()
        {
            sliding = true;
            // A downward impulse presses the body onto the ground as the slide begins.
            rb.AddForce(Vector3.down * 5f, ForceMode.Impulse);

            SlideTimer = MaxSlideTime;//最大滑翔時間


            anim.SetBool("slide", true); //判斷動畫
            Slided.weapon.anim2.SetBool("slide", true);//判斷動畫 
        }

        public void StopSlide()
        {
            sliding = false;
            Slided.isSilde = false;
            anim.SetBool("slide", false);
            Slided.weapon.anim2.SetBool("slide", false);
        }

        public void SlideMoveMent()
        {
            Vector3 Inputdirection = orinetation.forward * verricalInput + orinetation.right * horzionitalInput;

            // The timer is checked first, so once it runs out this call still pushes one more time
            // before FixedUpdate stops calling it.
            if (SlideTimer <= 0)
            {
                StopSlide();
            }

            // Off a slope, or not moving down, the slide is timed and pushes flat; sliding down a
            // slope follows the slope and does not count down.
            if (!Slided.onSlope() || rb.velocity.y > -0.1f)  //可以滑下來
            {
                rb.AddForce(Inputdirection.normalized * SlideForce, ForceMode.Force);
                SlideTimer -= Time.deltaTime;
            }
            else
            {
                rb.AddForce(Slided.GetSlopeMoveDirection(Inputdirection) * SlideForce); //出現在斜坡
            }
        }

        public void Update()
        {
            //返回1,-1,0. 左右方向鍵按下3個時間為 1 -1 0
            horzionitalInput = Input.GetAxisRaw("Horziontal");
            verricalInput = Input.GetAxisRaw("Vertical");
        }

        public void FixedUpdate()
        {
            if (sliding) //判斷滑翔中的時間，將力量加在力量加在剛體上
            {
                SlideMoveMent();
            }
        }
    }
}
