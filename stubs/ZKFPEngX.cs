// Stand-in for the ZK fingerprint sensor control ZKFPEngX, which no package registry serves: a
// sensor that is ready and on which no finger is ever placed, so OnFeatureInfo and OnEnroll are
// never raised. Only the members that ZKWindow calls. The vendor's control takes its place to
// drive a real sensor.
namespace ZKFPEngXControl
{
    public class ZKFPEngX
    {
#pragma warning disable 67
        public event IZKFPEngXEvents_OnFeatureInfoEventHandler OnFeatureInfo;
        public event IZKFPEngXEvents_OnEnrollEventHandler OnEnroll;
#pragma warning restore 67

        public bool IsRegister { get; private set; }
        public int EnrollIndex { get; }

        public int InitEngine()
        {
            return 0;
        }

        public void BeginEnroll()
        {
            IsRegister = true;
        }

        /// <summary>
        /// The sensor's lights and beeper: nothing to drive here.
        /// </summary>
        public void ControlSensor(int code, int state)
        {
        }

        /// <summary>
        /// The enrolled template as text: none, since no finger was enrolled.
        /// </summary>
        public string GetTemplateAsString()
        {
            return "";
        }
    }
}
