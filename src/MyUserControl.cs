/*
 * Wraps the panel's text boxes, number fields, check boxes, radio buttons and status labels as
 * plain properties, each reading or writing one control, so the plugin can read settings, show
 * status and save or load them without touching the controls.
 */
using System.Windows.Forms;

namespace UgoBone {
    // プラグインのパネル: 操作対象と設定の入力、状態の表示
    public partial class MyUserControl : UserControl {
        public MyUserControl() {
            InitializeComponent();
        }

        public string TargetModelName {
            get { return txtModel.Text; }
            set { txtModel.Text = value; }
        }

        public string TargetBoneName {
            get { return txtBone.Text; }
            set { txtBone.Text = value; }
        }

        // 不感帯（スティック X/Y）
        public decimal NoRotThr {
            get { return numRot.Value; }
            // A value outside the field's 0..32768 range throws ArgumentOutOfRangeException, and
            // NoSlideThr follows the same rule.
            set { numRot.Value = value; }
        }

        // 不感帯（スティック Z/Rz）
        public decimal NoSlideThr {
            get { return numSlide.Value; }
            set { numSlide.Value = value; }
        }

        public bool IsUsePad {
            get { return chkUsePad.Checked; }
            set { chkUsePad.Checked = value; }
        }

        public bool IsTurn {
            get { return chkTurn.Checked; }
            set { chkTurn.Checked = value; }
        }

        // 操作タイプ A = 0, B = 1
        public int ControlType {
            // Any value other than 0 or 1 unchecks both buttons, and the getter then reports 0.
            get { return rdoTypeB.Checked ? 1 : 0; }
            set {
                rdoTypeA.Checked = value == 0;
                rdoTypeB.Checked = value == 1;
            }
        }

        /// <summary>
        /// The status labels start as "-".
        /// </summary>
        public string PadName {
            get { return lblPadName.Text; }
            set { lblPadName.Text = value; }
        }

        public string MaxSpeed {
            get { return lblMaxSpeed.Text; }
            set { lblMaxSpeed.Text = value; }
        }

        public string ModelFound {
            get { return lblModelFound.Text; }
            set { lblModelFound.Text = value; }
        }

        public string BoneFound {
            get { return lblBoneFound.Text; }
            set { lblBoneFound.Text = value; }
        }
    }
}
