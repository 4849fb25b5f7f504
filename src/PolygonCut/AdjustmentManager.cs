/*
 * Picks one of four Adjustment presets and makes it the current one by storing it both in
 * currentAdjustment and in the static Adjustment.instance, which Character reads for drag and
 * decay values. Only the chosen preset's GameObject is left active. Because of ExecuteInEditMode,
 * the choice is reapplied every frame while running in the editor, so changing adjustmentType in
 * the inspector takes effect at once. In a build it is applied only in Awake and through setType.
 */
using UnityEngine;

namespace PolygonCut {
    [ExecuteInEditMode]
    public class AdjustmentManager : MonoBehaviour {

        public AdjustmentType adjustmentType;

        public Adjustment currentAdjustment;

        public Adjustment AdjustmentDefault;
        public Adjustment AdjustmentMode2;
        public Adjustment AdjustmentMode3;
        public Adjustment AdjustmentMode4;

        /// <summary>
        /// Applies the serialized type on wake so Adjustment.instance holds a preset from the
        /// moment this object is awake.
        /// </summary>
        private void Awake () {
            updateAdjustment();
        }
        // Use this for initialization
        void Start () {

        }

        /// <summary>
        /// Setting the field alone would not switch presets outside the editor, so the type is
        /// applied right away here.
        /// </summary>
        public void setType (AdjustmentType type) {
            adjustmentType = type;
            updateAdjustment();
        }
        // Update is called once per frame
        void Update () {
            // In the editor the inspector value is re-read each frame; in a build this block never
            // runs.
            if (Application.isEditor) {
                updateAdjustment();
            }

        }

        /// <summary>
        /// All four preset fields must be assigned, or SetActive throws a NullReferenceException.
        /// An adjustmentType outside these four cases leaves the current preset and the active
        /// objects unchanged.
        /// </summary>
        void updateAdjustment () {
            switch (adjustmentType) {
                case AdjustmentType.Default: {
                        currentAdjustment = Adjustment.instance = AdjustmentDefault;
                        AdjustmentDefault.gameObject.SetActive(true);
                        AdjustmentMode2.gameObject.SetActive(false);
                        AdjustmentMode3.gameObject.SetActive(false);
                        AdjustmentMode4.gameObject.SetActive(false);
                    }
                    break;
                case AdjustmentType.Mode2: {
                        currentAdjustment = Adjustment.instance = AdjustmentMode2;
                        AdjustmentDefault.gameObject.SetActive(false);
                        AdjustmentMode2.gameObject.SetActive(true);
                        AdjustmentMode3.gameObject.SetActive(false);
                        AdjustmentMode4.gameObject.SetActive(false);
                    }
                    break;
                case AdjustmentType.Mode3: {
                        currentAdjustment = Adjustment.instance = AdjustmentMode3;
                        AdjustmentDefault.gameObject.SetActive(false);
                        AdjustmentMode2.gameObject.SetActive(false);
                        AdjustmentMode3.gameObject.SetActive(true);
                        AdjustmentMode4.gameObject.SetActive(false);
                    }
                    break;
                case AdjustmentType.Mode4: {
                        currentAdjustment = Adjustment.instance = AdjustmentMode4;
                        AdjustmentDefault.gameObject.SetActive(false);
                        AdjustmentMode2.gameObject.SetActive(false);
                        AdjustmentMode3.gameObject.SetActive(false);
                        AdjustmentMode4.gameObject.SetActive(true);
                    }
                    break;
            }

        }
    }

}
