/*
 * Draws a DorranixRenderTarget as two side-by-side controls. The left half holds the renderer
 * reference. The right half holds a popup that picks a material slot and stores it in
 * MaterialIndex, shown only when the renderer is a MeshRenderer with at least one shared material.
 */
using System;
using System.Collections.Generic;
using RaldaVio.Bridge.Components;
using RaldaVio.SDK.Editor;
using UnityEditor;
using UnityEngine;

[CustomPropertyDrawer(typeof(DorranixRenderTarget))]
public class DorranixRenderTargetDrawer : PropertyDrawer
{
	public override void OnGUI(Rect position, SerializedProperty property, GUIContent label)
	{
		EditorGUI.BeginProperty(position, label, property);
		
		SerializedProperty rendererProperty = property.FindPropertyRelative(nameof(DorranixRenderTarget.Renderer));
		SerializedProperty selectedMaterialIndex = property.FindPropertyRelative(nameof(DorranixRenderTarget.MaterialIndex));
		
		EditorGUILayout.BeginHorizontal();
		{
			EditorGUIUtility.labelWidth = 80;
			EditorGUI.PropertyField(
				new Rect(
					position.x,
					position.y,
					position.width / 2,
					position.height - EditorGUIUtility.standardVerticalSpacing
				),
				rendererProperty
			);

			// Any other renderer type, or an empty field, hides the popup and leaves MaterialIndex
			// unchanged.
			MeshRenderer meshRenderer = rendererProperty.objectReferenceValue as MeshRenderer;
			if (meshRenderer != null)
			{
				Material[] materials = meshRenderer.sharedMaterials;
				if (materials != null && materials.Length > 0)
				{
					List<string> materialList = new List<string>();
					for (int index = 0; index < materials.Length; index++)
					{
						// An entry is named after its slot, so materials A plus an empty slot give
						// "Index 0 - A" and "Index 1 - None".
						materialList.Add($"Index {index} - {(materials[index] != null ? materials[index].name : "None")}");
					}

					// Because entries are added in slot order, the chosen popup position equals
					// the material slot index.
					selectedMaterialIndex.intValue = EditorGUI.Popup(new Rect(position.x + position.width * 0.5f + EditorGUIUtility.standardVerticalSpacing, position.y, position.width * 0.5f - EditorGUIUtility.standardVerticalSpacing, position.height - EditorGUIUtility.standardVerticalSpacing), "Material Index", selectedMaterialIndex.intValue, materialList.ToArray());
				}
			}

			EditorGUILayout.EndHorizontal();
			// Zero restores Unity's default label width after the 80 set above.
			EditorGUIUtility.labelWidth = 0;
		}
		EditorGUI.EndProperty();
		property.serializedObject.ApplyModifiedProperties();
	}
}
