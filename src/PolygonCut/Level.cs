/*
 * Replaces the level's placeholder markers with spawned character and target prefabs at the marker
 * positions, copying the body type from the marker's child, then destroys the markers. Start then
 * sets the character's mass from the shared Adjustment settings.
 */
using UnityEngine;

namespace PolygonCut
{
    public class Level : MonoBehaviour
    {
        //非操作区域
        [Header("非操作区域")]
        public Transform characterPosition;
        public Transform targetPosition;
        public GameObject characterPrefab;
        public GameObject targetPrefab;

        [HideInInspector]
        public Character character;
        [HideInInspector]
        public Target target;

        private void Awake()
        {
            // 移动character 和 target
            Rigidbody2D rb = TransformHelper.FindChildByName(transform, "CharacterPosition").GetChild(0).GetComponent<Rigidbody2D>();

            GameObject copy = Instantiate(characterPrefab, transform);
            copy.transform.position = characterPosition.position;
            copy.transform.GetComponent<Rigidbody2D>().bodyType = rb.bodyType;
            character = copy.transform.GetComponent<Character>();
            character.name = "Character";

            GameObject copy1 = Instantiate(targetPrefab, transform);
            copy1.transform.position = targetPosition.position;
            copy1.gameObject.name = "Target";

            DestroyImmediate(characterPosition.gameObject);
            DestroyImmediate(targetPosition.gameObject);
        }

        // Use this for initialization
        void Start()
        {
            character.rigidbody2D.mass = Adjustment.instance.characterMass;
        }

    }
}
