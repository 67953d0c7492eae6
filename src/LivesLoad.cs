using UnityEngine;
//script for canvas
public class LivesLoad : MonoBehaviour {

}
