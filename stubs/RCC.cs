// Stand-in for the car-controller asset: the fuel value and the steering settings, no driving model.
public class RCC_CarControllerV3 {
	public static float fuelValue;
}

public class RCC_Settings {
	public static RCC_Settings instance = new RCC_Settings ();
	public bool useAccelerometerForSteering, useSteeringWheelForSteering;
}
