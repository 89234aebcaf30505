/*
 * Builds two camera setting tables, keyed by the names that CamerFollow.ChangeCamer reads. The
 * first comes from the default camera row and the second from the change camera row. Every value,
 * IsFix included, is stored as a float.
 */
using UnityEngine;
using System.Collections.Generic;

public class CamerDispose
{
    /// <summary>
    /// Rows are read once, when the class is first used, so later table edits are not seen. The two
    /// dictionary objects are shared with CamerFollow.
    /// </summary>
    public static Dictionary<string,float> CameraOneData=new Dictionary<string, float>
    {
        {"Distance",CsvTable<CameraProperty>.GetRow(Config.DefaultCameraId).Distance},
        {"Height",CsvTable<CameraProperty>.GetRow(Config.DefaultCameraId).Height},
        {"CenterHeight",CsvTable<CameraProperty>.GetRow(Config.DefaultCameraId).CenterHeight},
        {"IsFix",CsvTable<CameraProperty>.GetRow(Config.DefaultCameraId).IsFix},
        {"Far",CsvTable<CameraProperty>.GetRow(Config.DefaultCameraId).Far},
        {"Fov",CsvTable<CameraProperty>.GetRow(Config.DefaultCameraId).Fov}
    };

    public static Dictionary<string,float> CameraTwoData=new Dictionary<string, float>
    {
        {"Distance",CsvTable<CameraProperty>.GetRow(Config.ChangeCameraId).Distance},
        {"Height",CsvTable<CameraProperty>.GetRow(Config.ChangeCameraId).Height},
        {"CenterHeight",CsvTable<CameraProperty>.GetRow(Config.ChangeCameraId).CenterHeight},
        {"IsFix",CsvTable<CameraProperty>.GetRow(Config.ChangeCameraId).IsFix},
        {"Far",CsvTable<CameraProperty>.GetRow(Config.ChangeCameraId).Far},
        {"Fov",CsvTable<CameraProperty>.GetRow(Config.ChangeCameraId).Fov}
    };

}
