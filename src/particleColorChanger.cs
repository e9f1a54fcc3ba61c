using UnityEngine;

/// <summary>
/// Update also runs in the editor, so gradient edits show on the particles without entering Play
/// mode.
/// </summary>
[ExecuteInEditMode]
public class particleColorChanger : MonoBehaviour
{
    /// <summary>
    /// Since serialized classes are documentented as an exposed class, i use it here
    /// This is gonna be used so i can drag and drop accumulation of class without the need
    /// of having to create a public list and myself a constructor.
    /// </summary>
    [System.Serializable]
    public class colorChange
    {
        public string Name;
        public ParticleSystem[] colored_ParticleSystem;
        public Gradient customer_Gradient;
    }

    public colorChange[] colorChangeList;

    void Update()
    {
        for (int i = 0; i < colorChangeList.Length; i++)
        {
            for (int j = 0; j < colorChangeList[i].colored_ParticleSystem.Length; j++)
            {
                // The module is a struct, but assigning through this copy still writes to its
                // particle system.
                ParticleSystem.ColorOverLifetimeModule colorOverLifetimeModule = colorChangeList[i].colored_ParticleSystem[j].colorOverLifetime;

                // This is applied again every frame to every listed system.
                colorOverLifetimeModule.color = colorChangeList[i].customer_Gradient;
            }
           

        }

    }
}
