using UnityEngine;

// Created by MenuMain; nothing else calls it.
public class KochavaManager : Talmeria.Up.Singleton<KochavaManager>
{
}
