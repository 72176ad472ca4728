/// <summary>
/// Six scene object identifiers, numbered 0–5; SCENE_OBJECTS_COUNT is 6.
/// </summary>
public enum ESceneObjects
{
    Tarantula,
    ScavengeCameraTutorial,
    ScavengePointTutorial,
    ScavangePOIPointer,
    CombatCamera,
    ScavengeGrabController,
    SCENE_OBJECTS_COUNT
}
