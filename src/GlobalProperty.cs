using UnityEngine;

public class GlobalProperty
{
    public string urlCar = "http://203.0.113.10:9000";
    public string urlUser = "http://203.0.113.10:9000";
}
