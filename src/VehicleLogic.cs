using Opsive.ThirdPersonController;
using UnityEngine;

public class VehicleLogic : MonoBehaviour
{
    public GameObject[] wheels;
    private bool rotateWheels = true;

    // Start is called before the first frame update
    void Start()
    {
    }

    void Update()
    {
        if (rotateWheels)
        {
            RotateWheels();
        }

        // Rotating by zero leaves the wheels as they are; this only keeps them still.
        if (!rotateWheels)
        {
            StopWheelRotation();
        }
    }

    public void RotateWheels()
    {
        for (int i = 0; i < wheels.Length; i++)
        {
            // Ten degrees per frame, so wheel speed depends on frame rate: at 60 fps that is 600
            // degrees a second.
            wheels[i].transform.Rotate(10f, 0f, 0f);
        }
    }

    public void StopWheelRotation()
    {
        for (int i = 0; i < wheels.Length; i++)
        {
            wheels[i].transform.Rotate(0f, 0f, 0f);
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        //Checks if Doug is close enough to use the EnterCar button
        if (other.gameObject.name == "Doug")
        {
            // Matched by object name, so renaming the player object breaks car entry. The car must
            // have a splineMove on a parent.
            GetComponentInParent<SWS.splineMove>().ChangeSpeed(0f);
            rotateWheels = false;
            GameObject.Find("ScriptManager").GetComponent<MainGameLogic>().ActivateCarEnterButton();
            var main = GameObject.Find("ScriptManager").GetComponent<MainGameUIManager>();
            // Stores the parent, so this trigger must sit on a child of the car root.
            main.carToDrive = transform.parent.gameObject;
            main.carName = transform.parent.name;
        }

        //Checks if another car is close enough to bump into the vehicle
        if (other.gameObject.name == "VehicleLogicGameObject")
        {
            GetComponentInParent<SWS.splineMove>().ChangeSpeed(0f);
            rotateWheels = false;
        }
    }

    public void OnTriggerExit(Collider other)
    {
        //Checks if Doug is not close enough to use the EnterCar button
        if (other.gameObject.name == "Doug")
        {
            // Resumes at a fixed speed of 4, whatever the speed was before stopping.
            GetComponentInParent<SWS.splineMove>().ChangeSpeed(4f);
            rotateWheels = true;
            GameObject.Find("ScriptManager").GetComponent<MainGameLogic>().DisableCarEnterButton();
            GameObject.Find("ScriptManager").GetComponent<MainGameUIManager>().carToDrive = null;
            GameObject.Find("ScriptManager").GetComponent<MainGameUIManager>().carName = null;
        }

        //Checks if another car is not close enough to bump into the vehicle
        if (other.gameObject.name == "VehicleLogicGameObject")
        {
            GetComponentInParent<SWS.splineMove>().ChangeSpeed(4f);
            rotateWheels = true;
        }
    }
}
