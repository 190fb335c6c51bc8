/*
 * A resident plugin that reads a game pad once per frame through DirectInput and turns its sticks,
 * buttons and hat into small rotation and move steps. The steps are stored in one MotionData
 * value, cur. Each Update first rotates three unit axes by cur.Rotation to get the current right,
 * up and forward directions. It then runs control type A or B on the pad state and writes the
 * result into every motion layer of the bone chosen by model and bone name in the user control.
 * CreateControl must run before Enabled, Update and the load and save methods, and Enabled must
 * run before Update, because they use the control and the input wrapper. Settings are saved as
 * "key:value" lines and read back by key.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using MikuMikuPlugin;
using DxMath;

using Microsoft.DirectX.DirectInput;

namespace UgoBone {
    public class PadBonePlugin : IResidentPlugin, ICanSavePlugin {

        /// <summary>
        /// Holds every key and value string read by parseParam; it is never cleared, so keys from
        /// an earlier load stay until a later load overwrites them.
        /// </summary>
        Hashtable loadSaveParam = new Hashtable();

        // プラグイン要素
        private MyUserControl myUserControl;

        // 操作状態
        private Boolean[] bs_;
        /// <summary>
        /// X, Y, Z and Rz axes after the dead zone and normalization, each roughly in -1 to 1.
        /// </summary>
        private Vector4 stick_;

        // 各方向ベクトル
        private Quaternion rv_;
        /// <summary>
        /// Pure quaternions (w = 0) whose vector part is the unit X, Y or Z axis (X and Z negated
        /// when IsTurn is set) rotated by cur.Rotation; they are recomputed at the start of each
        /// Update.
        /// </summary>
        private Quaternion tv_;
        private Quaternion fv_;

        // 現在のボーン情報
        private MotionData cur;

        // 操作方法（操作タイプA）
        private int curPov_ = -1;
        /// <summary>
        /// Hat value from the previous polled frame; a hat press counts only on the frame where
        /// curPov_ is non-negative and this is still negative, so holding the hat changes the speed
        /// once.
        /// </summary>
        private int prePov_ = -1;
        /// <summary>
        /// Radians per frame at full deflection; full stick shapes to 1, so each rotation step is
        /// 0.08 rad.
        /// </summary>
        private float RotRate = 0.0800f;
        /// <summary>
        /// Exponent of the speed: SpeedRate_ is 2 to this power, so the start value 1 gives 2 and 3
        /// gives 8; -1 is the floor and gives a speed of 0.
        /// </summary>
        private int maxSpeedParam_ = 1;
        private double SpeedRate_ = 2;
        /// <summary>
        /// Forward speed of type A, kept between frames and clamped to 0..SpeedRate_.
        /// </summary>
        private float velocity_;

        /// <summary>
        /// Raw axis values are shifted by this and then divided by it, so a raw 0 becomes -1 and a
        /// raw 32768 becomes 0.
        /// </summary>
        float PadCenter = 32768;
        clsDirectInput di;

        // プラグイン要素の実装
        #region public members

        public Guid GUID {
            // Returns the same fixed value on every call, so the host sees one identity for the
            // plugin.
            get { return new Guid("F1618253-1871-48D8-8975-91D016F822FA"); }
        }
        public System.Windows.Forms.IWin32Window ApplicationForm { get; set; }
        public Scene Scene { get; set; }
        public string Description { get { return "UgoBone Plugin v0.03 by Dalvenex"; } }
        public Image Image { get { return Properties.Resources.image; } }
        public Image SmallImage { get { return Properties.Resources.smallimage; } }
        public string Text { get { return "ボーン" + Environment.NewLine + "操作"; } }
        public string EnglishText { get { return "Control" + Environment.NewLine + "Bone"; } }

        #endregion

        // ユーザコントロールの作成
        public UserControl CreateControl() {
            // Kept because every other member reads settings from this control and writes status
            // text to it.
            this.myUserControl = new MyUserControl();
            return myUserControl;
        }

        // 初期化処理
        public void Initialize() {
        }

        // 外部プラグインの起動処理
        public void Enabled() {
            // A new wrapper is made on each enable; its constructor acquires the keyboard and
            // opens the first attached game controller.
            di = new clsDirectInput();

            myUserControl.PadName = di.PadName;
            // Starts from no offset and an identity rotation (angle 0 about Y).
            cur.Move = Vector3.Zero;
            cur.Rotation = Quaternion.RotationAxis(Vector3.UnitY, 0);
        }

        #region 野良関数
        // 操作方法タイプＡによる移動・回転
        private void typeA() {
            // 十字パッドによる移動速度の増減
            if (curPov_ >= 0 && prePov_ < 0) {
                // Hat values are in hundredths of a degree: 0 raises the speed exponent with no
                // upper bound, and 18000 lowers it down to -1. Other directions do nothing here.
                switch (curPov_) {
                    case 0:		// 前方向
                        maxSpeedParam_++;
                        break;
                    case 18000:		// 後方向
                        maxSpeedParam_--;
                        if (maxSpeedParam_ < -1) maxSpeedParam_ = -1;
                        break;
                }
            }
            // Recomputed every frame from the exponent: 2 gives 4, and -1 gives 0, which stops all
            // movement.
            if (maxSpeedParam_ >= 0)
                SpeedRate_ = System.Math.Pow(2.0, maxSpeedParam_);
            else
                SpeedRate_ = 0;

            // スティック状態の整形
            //	冪乗で微小量を圧縮＝微調整が効きやすくなる
            float tl = stick_.X * System.Math.Abs(stick_.X);
            // Multiplying by the absolute value squares the size but keeps the sign: 0.5 becomes
            // 0.25 and -1 stays -1, so small deflections give finer control.
            float tp = stick_.Y * System.Math.Abs(stick_.Y);
            float tz = stick_.Z * System.Math.Abs(stick_.Z);
            float tt = stick_.W * System.Math.Abs(stick_.W);

            // 左右首振り回転
            double d = -tp * RotRate;
            // All axes in this method come from the rotation at the start of the frame. The new
            // rotation is multiplied on the left, so it applies after the existing one.
            Vector3 v = rv_.Axis;
            v.Normalize();
            Quaternion q = Quaternion.RotationAxis(v, (float)d);
            cur.Rotation = q * cur.Rotation;

            // While the fifth button is held, X stick turns about the forward axis and Rz turns
            // about the up axis; otherwise X stick turns about the up axis and Rz is not used.
            if (bs_[4]) {	// トリガ押下
                // 上下首振り回転
                d = -tl * RotRate;
                v = fv_.Axis;
                v.Normalize();
                q = Quaternion.RotationAxis(v, (float)d);
                cur.Rotation = q * cur.Rotation;

                // ロール回転
                d = tt * RotRate;
                v = tv_.Axis;
                v.Normalize();
                q = Quaternion.RotationAxis(v, (float)d);
                cur.Rotation = q * cur.Rotation;
            } else {
                // 左右方向旋回回転
                d = tl * RotRate;
                v = tv_.Axis;
                v.Normalize();
                q = Quaternion.RotationAxis(v, (float)d);
                cur.Rotation = q * cur.Rotation;
            }
            // The sixth button jumps straight to the top speed instead of accelerating.
            if (bs_[5])		// ターボ
                velocity_ = (float)SpeedRate_;

            // 前後移動
            float x = -tz * 0.01f * (float)SpeedRate_;
            velocity_ += x;
            if (velocity_ < 0) velocity_ = 0;
            if (velocity_ > SpeedRate_) velocity_ = (float)SpeedRate_;
            cur.Move += new Vector3(fv_.X * velocity_, fv_.Y * velocity_, fv_.Z * velocity_);

            // The resets run after all motion, so they override this frame's changes as well as
            // earlier ones.
            if (bs_[8])		// リセット（回転）
                cur.Rotation = Quaternion.RotationAxis(Vector3.UnitY, 0);
            if (bs_[9])		// リセット（移動）
                cur.Move = Vector3.Zero;
        }

        // 操作方法タイプＢによる移動・回転
        private void typeB() {
            float d;
            float pitchStep = 0;
            float rollStep = 0;

            // 十字パッドによる45度回転、または移動速度の増減
            if (curPov_ >= 0 && prePov_ < 0) {
                // With the fifth button held, a hat press turns the bone by 45 degrees: up and
                // down about the right axis, left (27000) and right (9000) about the forward axis.
                // Without it, the hat changes the speed as in type A.
                if (bs_[4]) {
                    switch (curPov_) {
                        case 0:
                            pitchStep = -1;
                            break;
                        case 18000:
                            pitchStep = 1;
                            break;
                        case 9000:
                            rollStep = -1;
                            break;
                        case 27000:
                            rollStep = 1;
                            break;
                    }
                } else {
                    switch (curPov_) {
                        case 0:		// 前方向
                            maxSpeedParam_++;
                            break;
                        case 18000:		// 後方向
                            maxSpeedParam_--;
                            if (maxSpeedParam_ < -1) maxSpeedParam_ = -1;
                            break;
                    }
                }
                if (rollStep != 0) {
                    double angle = System.Math.PI / 4 * rollStep;
                    Vector3 axis = fv_.Axis;
                    axis.Normalize();
                    Quaternion rq = Quaternion.RotationAxis(axis, (float)angle);
                    cur.Rotation = rq * cur.Rotation;
                }
                if (pitchStep != 0) {
                    double angle = System.Math.PI / 4 * pitchStep;
                    Vector3 axis = rv_.Axis;
                    axis.Normalize();
                    Quaternion pq = Quaternion.RotationAxis(axis, (float)angle);
                    cur.Rotation = pq * cur.Rotation;
                }
            }
            if (maxSpeedParam_ >= 0)
                SpeedRate_ = System.Math.Pow(2.0, maxSpeedParam_);
            else
                SpeedRate_ = 0;

            // スティック状態の整形
            //	冪乗で微小量を圧縮＝微調整が効きやすくなる
            float tl = stick_.X * System.Math.Abs(stick_.X);
            // Y and Z are negated here after shaping, while X keeps its sign.
            float tp = -stick_.Y * System.Math.Abs(stick_.Y);
            float tz = -stick_.Z * System.Math.Abs(stick_.Z);
            float tt = -stick_.W * System.Math.Abs(stick_.W);

            // 上下左右/平行移動切り替え
            if (bs_[4]) {
                // 左右平行移動
                d = tl * (float)SpeedRate_;
                cur.Move += new Vector3(rv_.X * d, rv_.Y * d, rv_.Z * d);

                // 上下平行移動
                d = tp * (float)SpeedRate_;
                cur.Move += new Vector3(fv_.X * d, fv_.Y * d, fv_.Z * d);
            } else {
                // 左右向き回転
                d = tl * RotRate;
                Vector3 v = tv_.Axis;
                v.Normalize();
                Quaternion q = Quaternion.RotationAxis(v, d);
                cur.Rotation = q * cur.Rotation;

                // 上下方向移動
                d = tp * (float)SpeedRate_;
                cur.Move += new Vector3(fv_.X * d, fv_.Y * d, fv_.Z * d);
            }
            // 前後移動
            d = tz * (float)SpeedRate_;
            cur.Move += new Vector3(tv_.X * d, tv_.Y * d, tv_.Z * d);

            if (bs_[8])		// リセット（回転）
                cur.Rotation = Quaternion.RotationAxis(Vector3.UnitY, 0);
            if (bs_[9])		// リセット（移動）
                cur.Move = Vector3.Zero;
        }
        #endregion

        // 毎フレーム更新
        public void Update(float Frame, float ElapsedTime) {
            // 回転軸（ピッチ）
            Quaternion qp = new Quaternion(Vector3.UnitX, 0);
            // IsTurn negates the X and Z reference axes, which reverses the right and forward
            // directions used by both control types.
            if (myUserControl.IsTurn) {
                qp = new Quaternion(-Vector3.UnitX, 0);
            }
            // 回転軸（ロール）
            Quaternion qr = new Quaternion(Vector3.UnitY, 0);
            // 回転軸（ヨー）
            Quaternion qy = new Quaternion(Vector3.UnitZ, 0);
            if (myUserControl.IsTurn) {
                qy = new Quaternion(-Vector3.UnitZ, 0);
            }
            // 回転行列
            Quaternion m = cur.Rotation;
            // 逆行列
            Quaternion im = m;
            // For a unit rotation the conjugate is its inverse, so m * q * conj(m) rotates the
            // vector part of q by m.
            im.Conjugate();

            // Ｘ回転方向ベクトル
            this.rv_ = m * qp * im;
            // Ｙ回転方向ベクトル
            this.tv_ = m * qr * im;
            // 回転方向ベクトル
            this.fv_ = m * qy * im;

            // 認知できるジョイパッドが存在するか
            if (di.IsAvailableJoyState() && myUserControl.IsUsePad) {
                // ジョイパッド状態読み込み
                JoystickState js = di.JoyState;

                // ボタン状態読み出し
                byte[] ks = js.GetButtons();
                // A fresh array is made each polled frame; a button counts as pressed when the
                // high bit of its byte is set.
                bs_ = new Boolean[12];
                for (var i = 1; i <= 12; i++) {
                    if ((ks.Length >= 1) && ((ks[i - 1] & 0x80) != 0)) bs_[i - 1] = true;
                }

                // 十字パッド状態
                int[] WkPov = js.GetPointOfView();

                curPov_ = -1;
                // Only the first hat is read. A negative value is treated as released by both
                // control types.
                if (WkPov.Length >= 1) {	// JOYCAPS_HASPOV
                    curPov_ = WkPov[0];
                }
                // スティック状態
                float X, Y, Z, W;

                X = di.JoyState.X - PadCenter;
                Y = di.JoyState.Y - PadCenter;
                Z = di.JoyState.Z - PadCenter;
                W = di.JoyState.Rz - PadCenter;

                // Dead zones are compared in raw units before normalization: NoRotThr for X and Y,
                // NoSlideThr for Z and Rz. With a threshold of 3000, raw 34000 is 1232 off center
                // and becomes 0.
                if (Math.Abs(X) <= decimal.ToSingle(myUserControl.NoRotThr)) {
                    X = 0.0F;
                }
                if (Math.Abs(Y) <= decimal.ToSingle(myUserControl.NoRotThr)) {
                    Y = 0.0F;
                }
                if (Math.Abs(Z) <= decimal.ToSingle(myUserControl.NoSlideThr)) {
                    Z = 0.0F;
                }
                if (Math.Abs(W) <= decimal.ToSingle(myUserControl.NoSlideThr)) {
                    W = 0.0F;
                }

                // 正規化
                X = X / PadCenter;
                Y = Y / PadCenter;
                Z = Z / PadCenter;
                W = W / PadCenter;

                stick_ = new Vector4(X, Y, Z, W);

                // 操作タイプごとの処理
                switch (myUserControl.ControlType) {
                    case 0:
                        typeA();	// 操作タイプＡ
                        break;
                    case 1:
                        typeB();	// 操作タイプＢ
                        break;
                }
                // Saved after the control type runs, so the next frame can detect a new press.
                // When no pad is read, it is set to -1 so the next press counts.
                this.prePov_ = WkPov[0];

            } else {
                this.prePov_ = -1;
            }

            // Shows the speed even when the pad is off, using the last computed value.
            myUserControl.MaxSpeed = "" + SpeedRate_;

            Model rModel = null;
            Bone rBone = null;
            // The first model whose name matches is used, and then the first bone in it whose name
            // matches.
            foreach (Model model in Scene.Models) {
                if (model.Name == myUserControl.TargetModelName) {
                    rModel = model;
                    break;
                }
            }
            if (rModel != null) {
                foreach (Bone bone in rModel.Bones) {
                    if (bone.Name == myUserControl.TargetBoneName) {
                        rBone = bone;
                        break;
                    }
                }
            }

            // The found and not-found labels are set before the early returns, so they update even
            // when nothing is written.
            myUserControl.ModelFound = rModel != null ? "有" : "無";
            myUserControl.BoneFound = rBone != null ? "有" : "無";

            if (rModel == null) {
                return;
            }
            if (rBone == null) {
                return;
            }
            // Every layer of the bone is overwritten with the same move and rotation. Each layer's
            // motion is read, changed and assigned back so the layer receives the new values.
            foreach (MotionLayer layer in rBone.Layers) {
                MotionData mdata = layer.CurrentLocalMotion;
                mdata.Move = cur.Move;
                mdata.Rotation = cur.Rotation;
                layer.CurrentLocalMotion = mdata;
            }
        }

        // 外部プラグインの終了処理
        public void Disabled() {
            // 入力デバイスを解放してから手放す（有効化のたびに新しく作られる）
            if (di != null) di.Dispose();
            // Cleared so that the next Enabled builds a fresh wrapper.
            di = null;

            // A dash marks the status labels as inactive until the next enable.
            this.myUserControl.ModelFound = "-";
            this.myUserControl.BoneFound = "-";
            this.myUserControl.MaxSpeed = "-";
            this.myUserControl.PadName = "-";
        }

        public void Dispose() {
        }

        private void parseParam(System.IO.Stream stream) {
            using (var sr = new System.IO.StreamReader(stream)) {
                string oneLine;
                while ((oneLine = sr.ReadLine()) != null) {
                    // Splitting at the first colon only lets a value contain colons. Lines without
                    // a colon are skipped, and a repeated key keeps its last value.
                    var strs = oneLine.Split(new char[] { ':' }, 2);
                    if (strs.Length >= 2) {
                        loadSaveParam[strs[0]] = strs[1];
                    }
                }
            }

            // Type B is set first. If a later key is missing or does not parse, the method throws
            // there, and type B and any earlier assignments remain.
            this.myUserControl.ControlType = 1;
            this.myUserControl.TargetModelName = loadSaveParam["TargetModelName"].ToString();
            this.myUserControl.TargetBoneName = loadSaveParam["TargetBoneName"].ToString();
            this.myUserControl.NoRotThr = decimal.Parse(loadSaveParam["NoRotThr"].ToString());
            this.myUserControl.NoSlideThr = decimal.Parse(loadSaveParam["NoSlideThr"].ToString());
            this.myUserControl.IsUsePad = bool.Parse(loadSaveParam["IsUsePad"].ToString());
            this.myUserControl.IsTurn = bool.Parse(loadSaveParam["IsTurn"].ToString());
            this.myUserControl.ControlType = int.Parse(loadSaveParam["ControlType"].ToString());
        }

        private string makeParam() {
            var sb = new System.Text.StringBuilder();

            // Hashtable order is not defined, so lines may come out in any order; parseParam reads
            // by key, so order does not matter.
            var ht = new Hashtable();

            ht["TargetModelName"] = this.myUserControl.TargetModelName;
            ht["TargetBoneName"] = this.myUserControl.TargetBoneName;
            ht["NoRotThr"] = this.myUserControl.NoRotThr;
            ht["NoSlideThr"] = this.myUserControl.NoSlideThr;
            ht["IsUsePad"] = this.myUserControl.IsUsePad;
            ht["IsTurn"] = this.myUserControl.IsTurn;
            ht["ControlType"] = this.myUserControl.ControlType;
            foreach (System.Collections.DictionaryEntry kvp in ht) {
                // Values are written with their default ToString, which gives "True" or "False"
                // for bools; bool.Parse accepts these on load.
                sb.AppendLine(string.Format("{0}:{1}", kvp.Key, kvp.Value));
            }

            return sb.ToString();
        }

        public System.IO.Stream OnSaveProject() {
            var ms = new System.IO.MemoryStream();
            var wrote = makeParam();
            // The text is encoded as UTF-8 bytes; the returned stream's position is left after the
            // written bytes.
            var b = System.Text.Encoding.UTF8.GetBytes(wrote);
            ms.Write(b, 0, b.Length);
            return ms;
        }

        public void OnLoadProject(System.IO.Stream stream) {
            parseParam(stream);
        }
    }

    #region DirectInput

    /// <summary>
    /// Wraps an acquired keyboard device and, if one is attached, the first game controller found.
    /// </summary>
    class clsDirectInput {
        //モジュールレベルのインスタンス変数
        private Device device;	// キーボード用オブジェクト
        /// <summary>
        /// Filled only by GetCurrentKeyboardState.
        /// </summary>
        private KeyboardState keyState;

        private Microsoft.DirectX.DirectInput.Device joyDevice;	// ジョイスティック用オブジェクト
        /// <summary>
        /// Filled only by IsAvailableJoyState, so repeated reads of JoyState within one frame
        /// return the same snapshot.
        /// </summary>
        private JoystickState joyState;	// ジョイスティックの状態保持用バッファ（DirectInput）

        //プロパティの定義
        //キーボードの状態バッファを返す
        public KeyboardState KeyboardState {
            get {
                return keyState;
            }
        }
        //ゲームパッドの状態バッファを返す
        public JoystickState JoyState {
            get {
                return joyState;
            }
        }

        /// <summary>
        /// Stays "-" when no game controller is attached.
        /// </summary>
        public string PadName = "-";

        //コンストラクタの定義
        public clsDirectInput() {

            //入力デバイスの初期化 
            device = new Device(SystemGuid.Keyboard);
            device.Acquire();

            PadName = EnumJoyDevice();
        }

        //キーボードの状態を取得
        public void GetCurrentKeyboardState() {
            keyState = device.GetCurrentKeyboardState();
        }

        // ジョイスティック認識
        public string EnumJoyDevice() {
            String ProductName = "-";
            // Only attached controllers are listed; the loop opens the first one and stops.
            DeviceList gameControllerList = Manager.GetDevices(DeviceClass.GameControl, EnumDevicesFlags.AttachedOnly);
            foreach (DeviceInstance deviceInstance in gameControllerList) {
                // create a device from this controller so we can retrieve info
                this.joyDevice = new Device(deviceInstance.InstanceGuid);
                this.joyDevice.Acquire();
                ProductName = deviceInstance.ProductName;
                break;
            }
            return ProductName;
        }

        // 入力デバイスの解放
        public void Dispose() {
            // The keyboard device is always released; the controller is released only if one was
            // opened.
            device.Unacquire();
            device.Dispose();
            if (this.joyDevice != null) {
                this.joyDevice.Unacquire();
                this.joyDevice.Dispose();
            }
        }
        
        // ジョイスティックの状態を取得
        public Boolean IsAvailableJoyState() {

            // With no controller, this returns false and leaves the last state unchanged;
            // otherwise it reads the current state into the buffer.
            if (this.joyDevice == null) {
                return false;
            }
            joyState = joyDevice.CurrentJoystickState;

            return true;
        }
    }
    #endregion
}
