// Stand-in for CRIWARE's CriManaMovieMaterial (movie-to-material component): keeps what is set on it and owns its player.
using UnityEngine;

public class CriManaMovieMaterial : MonoBehaviour
{
    public Material material;
    public bool playOnStart;
    public bool loop;

    public CriMana.Player player { get; } = new CriMana.Player();
}
