/*
 * Grays out a button's meshes while it does not accept input, by putting a grayscale shader on its
 * renderers and writing a color-ratio float into their materials. Awake resolves the shader,
 * collects renderers from the children when none are assigned, optionally swaps the shaders, then
 * applies the current state. The InputEnabled setter reapplies that state whenever the stored flag
 * changes.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

public class GrayOnDisableButton : BasicUIButton
{
    public bool ReplaceShaderOnAwake = true;

    public MeshRenderer[] affectedRenderers;
    
    #region Private Constants
    /// <summary>
    /// The color ratio on disable.
    /// </summary>
    private const float ColorRatioOnDisable = 0f;

    /// <summary>
    /// Name of the default shader.
    /// </summary>
	private const string DefaultShaderName = "Custom/GrayScaleShader";

    /// <summary>
    /// Name of the shader variable.
    /// </summary>
	private const string ShaderVarName = "_ColorRatio";
    #endregion
    
    #region Public Variables
	
    /// <summary>
    /// Shader with which to replace the predefined shader.
    /// </summary>
	[UsedImplicitly][SerializeField] protected Shader grayScaleShader;
    #endregion

    #region Public Properties
	/// <summary>
	/// Compares acceptInput before and after the base setter, so materials are written only on an
	/// actual change; setting true twice does nothing.
	/// </summary>
	public override bool InputEnabled
    {
        get { return base.InputEnabled; }
        set
        {
            bool oldValue = acceptInput;
            base.InputEnabled = value;

            if (acceptInput != oldValue)
                SetupVisualsForButtonGrayScale();
        }
    }
    #endregion

    /// <summary>
    /// For use after children change: the list is rebuilt and the shaders are swapped, but the
    /// ratio is not reapplied until the input state next changes.
    /// </summary>
    public void RefreshEligibleRenderersFromChildren()
    {
        FindEligibleRenderersFromChildren();
        ReplaceShadersOnAffectedRenderers();
    }
    
    #region Private Methods
    protected override void Awake()
    {
        base.Awake();

        if (grayScaleShader == null)
        {
            grayScaleShader = Shader.Find(DefaultShaderName);
        }

        if (affectedRenderers == null ||
            affectedRenderers.Length == 0)
        {
            // Runs only when nothing was assigned, so a list set in the inspector takes priority.
            FindEligibleRenderersFromChildren();
        }

        if (ReplaceShaderOnAwake)
        {
            ReplaceShadersOnAffectedRenderers();
        }

        SetupVisualsForButtonGrayScale();
    }

    protected void SetupVisualsForButtonGrayScale()
    {
        if(affectedRenderers == null)
            return;
        
        foreach (MeshRenderer affectedRenderer in affectedRenderers)
        {
            if(affectedRenderer == null)
                continue;
            
            // The ratio is 1 while input is accepted and 0 otherwise. Renderer.material gives this
            // renderer its own material instance, so other objects that share the asset are
            // unaffected.
            affectedRenderer.material.SetFloat(ShaderVarName, acceptInput ? 1f : 0f);
        }
    }

    private void FindEligibleRenderersFromChildren()
    {
        MeshRenderer[] childRenderers = GetComponentsInChildren<MeshRenderer>();
        List<MeshRenderer> eligibleRenderers = new List<MeshRenderer>();

        foreach (MeshRenderer childRenderer in childRenderers)
        {
            // Text labels keep their own shader.
            if (childRenderer.GetComponent<TextMesh>() != null)
            {
                continue;
            }

            eligibleRenderers.Add(childRenderer);
        }

        affectedRenderers = eligibleRenderers.ToArray();
    }

    private void ReplaceShadersOnAffectedRenderers()
    {
        foreach (MeshRenderer affectedRenderer in affectedRenderers)
        {
            // Compares shaders by name, so renderers already on a shader with that name are left
            // as they are.
            if (affectedRenderer.material.shader.name == grayScaleShader.name)
            {
                continue;
            }

            affectedRenderer.material.shader = grayScaleShader;
        }
    }
    #endregion
}
