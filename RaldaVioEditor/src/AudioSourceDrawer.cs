using PemibjgzHEPKQPsVVM;
using UnityEditor;
using UnityEngine;

/// <summary>
/// In the AudioSourceDrawer class, we create a GUI for the data we wish to represent.
/// The parts of the audio source we want to expose to the user are the source and the spatial blend,
/// we can ignore the rest since they are not relevant.
/// </summary>
[CustomPropertyDrawer(typeof(RaldaVio.Bridge.Components.DorranixAudioSource))]
public class AudioSourceDrawer : PropertyDrawer
{
    public override void OnGUI(Rect position, SerializedProperty property, GUIContent label)
    {
        EditorGUI.BeginProperty(position, label, property);
        var source = property.FindPropertyRelative(aa.ý.θ());
        var spatialBlend = property.FindPropertyRelative(aa.ý.ρ());

        EditorGUIUtility.labelWidth = 100;
        EditorGUILayout.BeginHorizontal();
        EditorGUI.PropertyField(
            new Rect(position.x, position.y, position.width / 2, position.height - EditorGUIUtility.standardVerticalSpacing),
            source);


        // The spatial blend field is drawn only when the source reference holds an AudioSource; null
        // or any other object leaves the right half empty.
        var audioSource = source.objectReferenceValue as AudioSource;
        if (audioSource != null)
        {
            EditorGUIUtility.labelWidth = 120;
            EditorGUI.PropertyField(
                new Rect(position.x + position.width / 2 + EditorGUIUtility.standardVerticalSpacing, position.y, position.width / 2 - EditorGUIUtility.standardVerticalSpacing, position.height - EditorGUIUtility.standardVerticalSpacing),
                spatialBlend);
        }

        EditorGUILayout.EndHorizontal();
        // A label width of zero restores Unity's default, so fields drawn later in the same
        // inspector keep their usual labels.
        EditorGUIUtility.labelWidth = 0;
        EditorGUI.EndProperty();
        property.serializedObject.ApplyModifiedProperties();
    }
}
