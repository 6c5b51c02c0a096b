/*
 * Configures a car model's look in the editor from the selected ModelType. Each edit-mode Update
 * maps the mode to three visibility flags through BooleanManagement. It toggles a sibling
 * "ParentLines" object and, in OutlineBox mode, reshapes its line and mask squares through
 * LineLengthControl. It then sets the layer and material alpha of every ObjectManager in the
 * scene, walks the whole child hierarchy to show or hide tagged objects, and toggles the "front"
 * and "interior_panel" children. Nothing runs while the application is playing, so play mode keeps
 * whatever state the editor left.
 */
using UnityEngine;

[ExecuteAlways]
public class ObjectDirector : MonoBehaviour
{
    /// <summary>
    /// Presentation modes; each one picks a fixed set of flags in Update.
    /// </summary>
    enum ModelType
    {
        OutlineMesh, OutlineBox, OnlyWheel, HoodAndWheel, TransParent, Default
    }

    [SerializeField]
    private ModelType m_model;
    /// <summary>
    /// Rewritten every edit-mode frame by BooleanManagement, as are m_isFrontActive and
    /// m_isInpaneActive, so inspector edits to these three do not persist.
    /// </summary>
    [SerializeField]
    private bool m_isWheelAppeared;
    /// <summary>
    /// Set only from the inspector; it controls the objects tagged Wheel.
    /// </summary>
    [SerializeField]
    private bool m_isWheelObjActive;
    [SerializeField]
    private bool m_isFrontActive;
    [SerializeField]
    private bool m_isInpaneActive;
    /// <summary>
    /// Selects long (z of 6) or short (z of 1) outline box geometry and the matching mask layout.
    /// </summary>
    [SerializeField]
    private bool m_isLongBox = false;
    /// <summary>
    /// Clamped to 1..10, then replaced by 1 or 6 when the line has a far point, so the slider value
    /// does not reach the line itself.
    /// </summary>
    [SerializeField, Range(1,10)]
    private float m_lineLength;
    [SerializeField, Range(0, 1f)]
    private float m_colorTp;
    /// <summary>
    /// One flag per mask square, matched to ParentLines children 1 onward.
    /// </summary>
    [SerializeField]
    private bool[] m_isMaskOn = new bool[4];

    private GameObject m_parentLines;

    /// <summary>
    /// Each access searches the whole scene anew, so the loop in Update repeats the search on every
    /// use.
    /// </summary>
    public ObjectManager[] Obj
    {
        get
        {
            return FindObjectsOfType<ObjectManager>();
        }
    }

    void Start()
    {
    }

    void Update()
    {
        // ExecuteAlways makes Update run in the editor as well; this guard limits all the work to
        // edit mode.
        if(!Application.isPlaying)
        {
            string objName = "ParentLines";
            // Looked up on the parent, so ParentLines must be a sibling of this object.
            Transform objTf = transform.parent.Find(objName);
            
            // Hidden for every mode but OutlineBox, which re-enables it below.
            if (m_model != ModelType.OutlineBox) 
                objTf.gameObject.SetActive(false);
            switch (m_model)
            {
                case ModelType.OutlineMesh:
                    BooleanManagement(true, true, false);
                    break;
                case ModelType.OutlineBox:
                    BooleanManagement(true, false, false);
                    objTf.gameObject.SetActive(true);
                    LineLengthControl(objTf);
                    break;
                case ModelType.Default:
                    BooleanManagement(false, true, true);
                    break;
                case ModelType.OnlyWheel:
                    BooleanManagement(true, false, false); 
                    break;
                case ModelType.HoodAndWheel:
                    BooleanManagement(true, true, false);
                    break;
                case ModelType.TransParent:
                    BooleanManagement(true, true, false);
                    break;
            }

            // Layer 10 marks outlined objects only in OutlineMesh mode; every other mode resets
            // the layers to 0.
            for (int i = 0; i < Obj.Length; i++)
            {
                if (m_model != ModelType.OutlineMesh)
                    Obj[i].gameObject.layer = 0;

                if (m_model == ModelType.OutlineMesh)
                {
                    if (Obj[i].IsOutlineOn)                                       
                        Obj[i].gameObject.layer = 10;                    
                    else                    
                        Obj[i].gameObject.layer = 0;                    
                }

                // Alpha takes m_colorTp only in TransParent mode and returns to 1 otherwise; the
                // shared material is changed, so every renderer using it is affected.
                if (m_model == ModelType.TransParent)
                {
                    Color color = Obj[i].Material.color;
                    color.a = m_colorTp;
                    Obj[i].Material.color = color;
                }
                else
                {
                    Color color = Obj[i].Material.color;
                    color.a = 1f;
                    Obj[i].Material.color = color;
                }
            }

            // ActiveSetting 과 Wheel 태그 속성 구분해주는 함수
            Dofor_allunderobject(transform);

            // These children are looked up directly under this object by exact name.
            string objFront = "front";
            string objInpanel = "interior_panel";
            transform.Find(objFront).gameObject.SetActive(m_isFrontActive);
            transform.Find(objInpanel).gameObject.SetActive(m_isInpaneActive);
        }
    }
    /// <summary>
    /// Recurses depth first, so a child's descendants are handled before that child's own tags are
    /// checked. Inactive children are still visited, because GetChild includes them. ActiveSetting
    /// objects show only when m_isWheelAppeared is false.
    /// </summary>
    private void Dofor_allunderobject(Transform obj)
    {
        for (int i = 0; i < obj.transform.childCount; i++)
        {
            Dofor_allunderobject(obj.GetChild(i));

            if (obj.GetChild(i).CompareTag("ActiveSetting"))
            {
                obj.GetChild(i).gameObject.SetActive(!m_isWheelAppeared);
            }
            if (obj.GetChild(i).CompareTag("Wheel"))
            {
                obj.GetChild(i).gameObject.SetActive(m_isWheelObjActive);
            }
        }
    }
    /// <summary>
    /// Copies the mode's flags into the serialized fields that Update and Dofor_allunderobject read
    /// later.
    /// </summary>
    private void BooleanManagement(bool isWheelAppeared, bool isFrontActive, bool isInpaneActive)
    {
        m_isWheelAppeared = isWheelAppeared;
        m_isFrontActive = isFrontActive;
        m_isInpaneActive = isInpaneActive;
    }
    /// <summary>
    /// Stretches the first child's LineRenderer along z and lays out the mask squares held in the
    /// following children.
    /// </summary>
    private void LineLengthControl(Transform parentTf)
    {
        if (m_model != ModelType.OutlineBox) return;

        m_lineLength = Mathf.Clamp(m_lineLength,1f, 10f);

        LineRenderer lineRender = parentTf.GetChild(0).GetComponent<LineRenderer>();
        Vector3[] lineRenderPositions = new Vector3[lineRender.positionCount];
        for (int i = 0; i < lineRender.positionCount; i++)
        {
            lineRenderPositions[i] = lineRender.GetPosition(i);
            // Only points already at z of 1 or more move: to 6 when the box is long and to 1 when
            // it is short. For example, a point at z 6 drops to 1 when m_isLongBox is cleared,
            // while a point at z 0 stays put.
            if (lineRenderPositions[i].z >= 1)
            {
                m_lineLength = m_isLongBox ? 6 : 1;
                lineRenderPositions[i].z = m_lineLength;
            }
        }
        lineRender.SetPositions(lineRenderPositions);

        Transform[] lineRenderSquare = new Transform[m_isMaskOn.Length];

        for (int i = 0; i < m_isMaskOn.Length; i++)
        {
            // Needs at least m_isMaskOn.Length + 1 children under parentTf.
            lineRenderSquare[i] = parentTf.GetChild(i + 1).transform;
            lineRenderSquare[i].gameObject.SetActive(m_isMaskOn[i]);

            // Positions are set in world space. The checks matter because entries past index i are
            // still unset: on the first pass only square 0 is placed, and all four are placed by
            // the last pass. That last pass assumes at least four flags.
            if (m_isLongBox)
            {
                if (lineRenderSquare[0])
                {
                    lineRenderSquare[0].localScale = new Vector3(0.2f, 1, 0.6f);
                    lineRenderSquare[0].position = new Vector3(0, 0, 4.5f);
                }
                if (lineRenderSquare[1])
                {
                    lineRenderSquare[1].localScale = new Vector3(0.08f, 1, 0.6f);
                    lineRenderSquare[1].position = new Vector3(1, 0.4f, 4.5f);
                }
                if (lineRenderSquare[2])
                {
                    lineRenderSquare[2].localScale = new Vector3(0.08f, 1, 0.6f);
                    lineRenderSquare[2].position = new Vector3(-1, 0.4f, 4.5f);
                }
                if (lineRenderSquare[3])
                {
                    lineRenderSquare[3].localScale = new Vector3(0.2f, 1, 0.08f);
                    lineRenderSquare[3].position = new Vector3(0, 0.4f, 7.5f);
                }
            }
            else
            {
                if (lineRenderSquare[0])
                {
                    lineRenderSquare[0].localScale = new Vector3(0.2f, 1, 0.1f);
                    lineRenderSquare[0].position = new Vector3(0, 0, 2f);
                }
                if (lineRenderSquare[1])
                {
                    lineRenderSquare[1].localScale = new Vector3(0.08f, 1, 0.1f);
                    lineRenderSquare[1].position = new Vector3(1, 0.4f, 2f);
                }
                if (lineRenderSquare[2])
                {
                    lineRenderSquare[2].localScale = new Vector3(0.08f, 1, 0.1f);
                    lineRenderSquare[2].position = new Vector3(-1, 0.4f, 2f);
                }
                if (lineRenderSquare[3])
                {
                    lineRenderSquare[3].localScale = new Vector3(0.2f, 1, 0.08f);
                    lineRenderSquare[3].position = new Vector3(0, 0.4f, 2.5f);
                }
            }
        }
    }

}
