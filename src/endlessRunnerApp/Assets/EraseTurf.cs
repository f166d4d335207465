using UnityEngine;

public class EraseTurf : MonoBehaviour
{
    private GameObject car;
    // Start is called before the first frame update
    void Start()
    {
        car = GameObject.Find("Android-Car");
    }

    // Update is called once per frame
    void Update()
    {
         // Removes this turf once it falls more than 5 units behind the car.
         if (transform.position.x < car.transform.position.x - 5)
         {
             Destroy(gameObject);
         }
    }
}
