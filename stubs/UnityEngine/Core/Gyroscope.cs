// Engine stand-in (UnityEngine): the gyroscope as the host sets it (attitude, rates, gravity); no device.
namespace UnityEngine
{
    public class Gyroscope
    {
        public bool enabled { get; set; }
        public float updateInterval { get; set; }
        // ---- 宿主设置的读数 ----
        public Quaternion attitude { get; set; } = Quaternion.identity;
        public Vector3 gravity { get; set; }
        public Vector3 rotationRate { get; set; }
        public Vector3 rotationRateUnbiased { get; set; }
        public Vector3 userAcceleration { get; set; }
    }

    public static partial class Input
    {
        static Gyroscope gyroField = new Gyroscope();
        public static Gyroscope gyro { get { return gyroField; } }
        static void ResetGyro() { gyroField = new Gyroscope(); }
    }
}
