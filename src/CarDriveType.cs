/// <summary>
/// Values follow declaration order, 0 to 2, so reordering changes stored values.
/// </summary>
enum CarDriveType
{
    FrontWheelDrive,
    RearWheelDrive,
    FourWheelDrive
}
