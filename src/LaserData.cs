/*
 * Holds the LaserConfig row giving one LaserUnit its unlock level and timing.
 */
using UnityEngine;

public class LaserData {

    public LaserConfig _LaserConfig;

}
