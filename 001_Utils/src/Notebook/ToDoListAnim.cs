/*
 * Draws attention to an element by repeatedly playing a burst of scale pulses. AnnoyingAnim starts
 * a burst, then waits for the burst plus a pause, in a loop that continues while animateMe stays
 * true. Each pulse grows along one curve, holds for upTime and shrinks along another. The scale is
 * reset to its starting value after each burst.
 */
using System.Collections;
using UnityEngine;

namespace Notebook
{

    public class ToDoListAnim : MonoBehaviour
    {

        //Sacle anim
        public float scaleFactor;

        public float scaleUpAndDownTime, upTime;
        public int blinkAmount;
        public float waitTime;
        public AnimationCurve scaleUpAnim, scaleDownAnim;
        bool animateMe = true;

        private Vector3 orgScale;

        void Start()
        {
            orgScale = this.transform.localScale;
            StartCoroutine(AnnoyingAnim());
        }

        private IEnumerator ScaleUpAndDown()
        {
            for (var i = 0; i < blinkAmount; i++)
            {
                var counter = 0f;
                var duration = scaleUpAndDownTime / 2;

                while (counter < duration)
                {
                    counter += Time.deltaTime;
                    transform.localScale = orgScale + Vector3.one * scaleFactor * scaleUpAnim.Evaluate(counter / duration);
                    yield return null;
                }
                yield return new WaitForSeconds(upTime);

                counter = 0f;
                // The down phase also lasts half the time, because it ends once counter reaches
                // duration, and the curve is sampled at counter / duration. For example,
                // scaleUpAndDownTime 0.5 gives 0.25 seconds up, upTime held, then 0.25 seconds
                // down.
                while (duration + counter < scaleUpAndDownTime)
                {
                    counter += Time.deltaTime;
                    transform.localScale = orgScale + Vector3.one * scaleFactor * scaleDownAnim.Evaluate(counter / duration);
                    yield return null;
                }
            }
            transform.localScale = orgScale;
        }

        private IEnumerator AnnoyingAnim()
        {
            while (animateMe == true)
            {
                //do annoying anim
                StartCoroutine(ScaleUpAndDown());
                // The wait covers the whole burst, upTime included, plus waitTime. Example:
                // waitTime 2, time 0.5, upTime 0.2, blinkAmount 3 gives 4.1 seconds between starts.
                yield return new WaitForSeconds(waitTime + ((scaleUpAndDownTime + upTime) * blinkAmount));
            }
            transform.localScale = orgScale;
        }
    }
}
