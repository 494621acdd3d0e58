using UnityEngine;


//! 特训活动表格配置。
public class TrainingActivityPropertyLoader : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }
    
    // Update is called once per frame
    void Update()
    {
    }
}
