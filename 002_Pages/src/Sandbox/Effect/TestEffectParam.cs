/*
 * Bounces its parent object around a 16 by 20 box. The object starts at a random spot and reverses
 * an axis at the box edge or, at random, on contact with other colliders.
 */
using UnityEngine;

namespace Sandbox.Effect
{
    public class TestEffectParam : MonoBehaviour
    {
        private Vector3 speed_ = new Vector3(0.10f,1.00f ,0.0f);

        // Use this for initialization
        void Start ()
        {
            // The parent starts at a random point with x in [-8, 8] and y in [-10, 10].
            transform.parent.position = new Vector3(Random.Range(-8.0f, 8.0f), Random.Range(-10.0f, 10.0f), 0.0f);

        }

        // Update is called once per frame
        void Update()
        {
            // The step is per frame, not scaled by time: 0.1 on x and 1.0 on y each frame.
            transform.parent.position += speed_;

            var pos = transform.parent.position;
            // The sign is flipped after the move. An object that overshoots, say to y 10.5, heads
            // back on the next frame.
            if( Mathf.Abs(pos.y) >= 10.0f){
                speed_.y *= -1.0f;
            }

            if (Mathf.Abs(transform.parent.position.x) >= 8.0f) {
                speed_.x *= -1.0f;
            }




		}




        void OnCollisionEnter(Collision collision)
        {
            // Random.Range with ints excludes the upper bound, giving 0..9. Values 5 to 9 flip x
            // and 0 to 4 flip y, each half the time.
            if( Random.Range(0,10) >= 5){
                speed_.x *= -1.0f;
            }else{
                speed_.y *= -1.0f;
            }
        }

        /// <summary>
        /// Runs on every physics step while contact lasts, so the direction can keep flipping.
        /// </summary>
        void OnCollisionStay(Collision collision)
        {

            if (Random.Range(0, 10) >= 5) {
                speed_.x *= -1.0f;
            } else {
                speed_.y *= -1.0f;
            }
        }

        void OnTriggerEnter(Collider collision)
        {
            if (Random.Range(0, 10) >= 5) {
                speed_.x *= -1.0f;
            } else {
                speed_.y *= -1.0f;
            }
        }
    }
}
