using System.Collections.Generic;
using UnityEngine;

public class PlatData : MonoBehaviour
{
    public string status;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}

/// <summary>
/// Fields mirror the server reply; data is keyed by ad slot id, with each entry carrying its own
/// status.
/// </summary>
public class ServerData : MonoBehaviour
{
    //服务器返回的数据结构
    public string gameid;
    public string gamename;
    public string platid;
    public string platname;
    public string status;

    public Dictionary<string, PlatData> data;

    public string Versionnumber;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
