// MikuMikuPlugin の代用品: ホストプログラムのプラグイン API だけ。ホスト本体は作らない。
// シーンの中身はホスト（例のホスト、テスト）が詰める。
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DxMath;

namespace MikuMikuPlugin {
    public interface IResidentPlugin : IDisposable {
        Guid GUID { get; }
        IWin32Window ApplicationForm { get; set; }
        Scene Scene { get; set; }
        string Description { get; }
        Image Image { get; }
        Image SmallImage { get; }
        string Text { get; }
        string EnglishText { get; }
        UserControl CreateControl();
        void Initialize();
        void Enabled();
        void Update(float Frame, float ElapsedTime);
        void Disabled();
    }

    public interface ICanSavePlugin {
        Stream OnSaveProject();
        void OnLoadProject(Stream stream);
    }

    public class Scene {
        public List<Model> Models { get; } = new List<Model>();
    }

    public class Model {
        public string Name { get; set; }
        public List<Bone> Bones { get; } = new List<Bone>();
    }

    public class Bone {
        public string Name { get; set; }
        public List<MotionLayer> Layers { get; } = new List<MotionLayer>();
    }

    public class MotionLayer {
        public MotionData CurrentLocalMotion { get; set; }
    }

    public struct MotionData {
        public Vector3 Move;
        public Quaternion Rotation;
    }
}
