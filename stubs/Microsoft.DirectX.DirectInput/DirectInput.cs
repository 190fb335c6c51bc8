// Microsoft.DirectX.DirectInput の代用品: この機械にゲームパッドは無い。
// パッドは Manager.Attached に DeviceInstance を足すと接続され、その State を持ち主（例のホスト、テスト）が書き換える。
using System;
using System.Collections.Generic;

namespace Microsoft.DirectX.DirectInput {
    public enum DeviceClass { GameControl }

    public enum EnumDevicesFlags { AttachedOnly }

    public static class SystemGuid {
        /// <summary>
        /// A new random GUID each run, unlike DirectInput's fixed system keyboard GUID.
        /// </summary>
        public static readonly Guid Keyboard = Guid.NewGuid();
    }

    public class DeviceInstance {
        public Guid InstanceGuid { get; set; }
        public string ProductName { get; set; }
        public JoystickState State { get; set; } = new JoystickState();
    }

    public class DeviceList : List<DeviceInstance> {
    }

    public static class Manager {
        public static readonly List<DeviceInstance> Attached = new List<DeviceInstance>();

        public static DeviceList GetDevices(DeviceClass deviceClass, EnumDevicesFlags flags) {
            var list = new DeviceList();
            list.AddRange(Attached);
            return list;
        }
    }

    public class KeyboardState {
    }

    // 軸は 0..65535（中央 32768）、ボタンは押下で 0x80、ハットは中央で -1、他は上から時計回りに 1/100 度
    public class JoystickState {
        public int X = 32768, Y = 32768, Z = 32768, Rz = 32768;
        public byte[] Buttons = new byte[128];
        public int[] PointOfView = { -1, -1, -1, -1 };

        public byte[] GetButtons() {
            return Buttons;
        }

        public int[] GetPointOfView() {
            return PointOfView;
        }
    }

    public class Device {
        private readonly Guid guid;

        public Device(Guid guid) {
            this.guid = guid;
        }

        // 本物の装置は無いので、確保と解放に中身は無い
        public void Acquire() {
        }

        public void Unacquire() {
        }

        public void Dispose() {
        }

        public KeyboardState GetCurrentKeyboardState() {
            return new KeyboardState();
        }

        public JoystickState CurrentJoystickState {
            // Returns the State last assigned to the matching DeviceInstance, instead of reading
            // the device as DirectInput does.
            get { return Manager.Attached.Find(d => d.InstanceGuid == guid).State; }
        }
    }
}
