/*
 * Static helpers that read only the first touch: began, move and end compare its phase and return
 * false when there are no touches, and isDown is true for any touch in any phase.
 */
using UnityEngine;

public class IsTouch : MonoBehaviour {
        public static bool began () {
                if (Input.touchCount == 0) {
                        return false;
                }
				
                return Input.GetTouch (0).phase == TouchPhase.Began;
        }
	
        public static bool move () {
                if (Input.touchCount == 0) {
                        return false;
                }
		
                return Input.GetTouch(0).phase == TouchPhase.Moved;
        }
	
        public static bool end () {
                if (Input.touchCount == 0) {
                        return false;
                }
		
                return Input.GetTouch (0).phase == TouchPhase.Ended;
        }

        /// <summary>
        /// Reads touch 0 without checking the count, so it is called only after began or isDown
        /// returns true.
        /// </summary>
        public static Vector3 getPosition () {
                return Input.GetTouch (0).position;
        }
	
        public static bool isDown () {
                if (Input.touchCount == 0) {
                        return false;
                }
                return true;
        }
}
