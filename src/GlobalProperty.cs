/*
 * Supplies the server base URLs, from the INDICAR_SERVER environment variable when set, else a
 * fixed fallback.
 */
using UnityEngine;

public class GlobalProperty
{
    public string urlCar = System.Environment.GetEnvironmentVariable("INDICAR_SERVER") ?? "http://203.0.113.10:9000";
    public string urlUser = System.Environment.GetEnvironmentVariable("INDICAR_SERVER") ?? "http://203.0.113.10:9000";
}
