/*
 * Fits a TextMesh's string into the world bounds of a BoundingBox by shrinking its scale, wrapping
 * words onto new lines, or cutting the text short with "...". Initialize records the mesh's
 * starting scale, colour and text once. Setting Text notifies TextChangedListeners, then
 * UpdateTextMesh resets the original scale and runs the recursive UpdateTextCycle.
 * TextMeshUpdatedListeners fire only after a fit against bounds with non-zero size. With zero-size
 * bounds the text is copied to the mesh unscaled.
 */
using System;
using System.Text;
using Boomlagoon.Localization;
using UnityEngine;

/// <summary>
/// Scales and sets text (used with TextMesh) to fit the provided bounding box.
/// </summary>
public class ScalableText : MonoBehaviour {
    /// <summary>
    /// Recursion runs while depth is at least 0, so starting at 8 allows up to nine passes of
    /// UpdateTextCycle.
    /// </summary>
    protected const int MaxUpdateDepth = 8;
    /// <summary>
    /// Each multiline pass that is too tall multiplies the scale by 0.75, unless the height is
    /// within one such step of the box.
    /// </summary>
    private const float TextScalingDownStepFactor = 0.75f;

    public TextMesh textMesh;
    public bool multiline;
    public bool abbreviateInsteadOfScale;

    protected Color color = Color.white;
    protected Vector3 originalScale;
    protected BoundingBox boundingBox;

    /// <summary>
    /// Marks text that has not yet been written to the mesh, so that with empty bounds the mesh is
    /// written only when the text really changed.
    /// </summary>
    private bool originalTextChanged;
    protected string text;
    protected bool initialized;

    public delegate void TextChanged(string newText);

    public delegate void TextMeshUpdated();

    public event TextChanged TextChangedListeners;
    public event TextMeshUpdated TextMeshUpdatedListeners;

    /// <summary>
    /// Gets/sets the text's color.
    /// </summary>
    public Color Color {
        get { return color; }
        set {
            if(color == value) { return; }
            color = value;
            // Assigning through material gives the renderer its own material copy, so this is
            // skipped when the shared material already has the colour.
            if(textMesh.GetComponent<Renderer>().sharedMaterial.color != color) {
                textMesh.GetComponent<Renderer>().material.color = color;
            }
        }
    }

    /// <summary>
    /// Gets/sets the text string.
    /// </summary>
    public string Text {
        get { return text; }
        set {
            // Initialize runs first; otherwise a later Initialize would overwrite the new text
            // with the mesh's old text.
            Initialize();
            if(value == null) {
                value = string.Empty;
            }
            // Null is treated as the empty string, so setting null over empty text causes no
            // notification or refit.
            if(text == value) { return; }
            originalTextChanged = true;
            text = value;
            NotifyTextChangedListeners();
            UpdateTextMesh();
        }
    }

    public void ForceTextMeshUpdate() {
        UpdateTextMesh();
    }

    protected void NotifyTextChangedListeners() {
        if(TextChangedListeners != null) {
            TextChangedListeners(text);
        }
    }

    /// <summary>
    /// Sets the textMesh's text such that it fits within the bounding box.
    /// </summary>
    protected virtual void UpdateTextMesh() {
        Initialize();
        // Each fit starts from the scale recorded at Initialize, so repeated updates do not
        // compound earlier shrinks; a zero recorded scale is never applied.
        if(originalScale != Vector3.zero) {
            textMesh.transform.localScale = originalScale;
        }
        text = MakeTextUtf8Compatible(text);
        Bounds bounds = boundingBox.WorldSpaceBounds;

        // A box with no width or height cannot be fitted to, so the text is only copied to the
        // mesh.
        if(bounds.size.x <= 0 || bounds.size.y <= 0) {
            if(originalTextChanged) {
                textMesh.text = text;
                originalTextChanged = false;
            }
            return;
        }

        textMesh.text = text;
        originalTextChanged = false;
        UpdateTextCycle(MaxUpdateDepth, bounds);
        if(TextMeshUpdatedListeners != null) {
            TextMeshUpdatedListeners();
        }
    }

    /// <summary>
    /// One fitting pass. Each recursive call lowers depth by one, and a negative depth ends the
    /// recursion.
    /// </summary>
    protected void UpdateTextCycle(int depth, Bounds bounds) {
        if(depth < 0) {
            return;
        }

        if(multiline) {
            if(Localization.ActiveTextSplitter == null) {
                return;
            }
            // Assumes the splitter returns at least one element, because words[0] is read straight
            // away.
            string[] words = Localization.ActiveTextSplitter(text);
            string continiousString = words[0];
            textMesh.text = words[0];
            for(int i = 1; i < words.Length; i++) {
                string s = words[i];
                // Greedy wrap: the next word is added after the word boundary, and if the rendered
                // width then passes the box width, the line is rebuilt with a newline before that
                // word instead.
                textMesh.text += Localization.ActiveWordBoundary + s;
                if(textMesh.GetComponent<Renderer>().bounds.size.x > bounds.size.x) {
                    // Add a new line
                    continiousString += "\n" + s;
                    textMesh.text = continiousString;
                } else {
                    continiousString = textMesh.text;
                }
            }

            float textHeight = textMesh.GetComponent<Renderer>().bounds.size.y;
            if(textHeight > bounds.size.y) {
                // When the text is within one 0.75 step of the box height, it is scaled by a
                // computed factor and depth is forced to 1, which allows exactly one more pass.
                if(textHeight * TextScalingDownStepFactor < bounds.size.y) {
                    float scalingFactor = textHeight * TextScalingDownStepFactor / bounds.size.y;
                    textMesh.transform.localScale *= scalingFactor;
                    depth = 1;
                } else {
                    textMesh.transform.localScale *= TextScalingDownStepFactor;
                }
                UpdateTextCycle(depth - 1, bounds);
            } else {
                // The text already fits vertically, but one long word can still be wider than the
                // box, so only a width above the box width shrinks it further.
                float widthRatio = bounds.size.x / textMesh.GetComponent<Renderer>().bounds.size.x;
                // Only scales down
                if(widthRatio < 1) {
                    textMesh.transform.localScale *= widthRatio;
                }
            }
        } else {
            textMesh.text = text;

            // An empty string renders with near-zero width; returning here avoids dividing by that
            // width below.
            if(textMesh.GetComponent<Renderer>().bounds.size.x < 0.0001f) {
                return; // Case when there's no text
            }

            if(!abbreviateInsteadOfScale) {
                // Scales the text so its width matches the box, but only the x component is
                // compared with the original scale, so it never grows past it. Example: box 2 wide
                // and text 4 wide gives half scale.
                Vector3 newScale = textMesh.transform.localScale * (bounds.size.x / textMesh.GetComponent<Renderer>().bounds.size.x);
                textMesh.transform.localScale = newScale.x <= originalScale.x ? newScale : originalScale;
            } else {
                // The first cut swaps the last three characters for "...", keeping the length;
                // each loop pass then drops four and adds three, one fewer character each time.
                // Example: "Hello World" becomes "Hello Wo...", then "Hello W...". Text of four
                // characters or fewer is never cut.
                if(textMesh.GetComponent<Renderer>().bounds.size.x > bounds.size.x && textMesh.text.Length > 4) {
                    textMesh.text = MakeTextUtf8Compatible(textMesh.text.Substring(0, textMesh.text.Length - 3) + "...");
                }
                while(textMesh.GetComponent<Renderer>().bounds.size.x > bounds.size.x && textMesh.text.Length > 4) {
                    textMesh.text = MakeTextUtf8Compatible(textMesh.text.Substring(0, textMesh.text.Length - 4) + "...");
                }
            }
        }
    }

    /// <summary>
    /// Makes the given string compatible with Unity fonts.
    /// </summary>
    /// <returns>The text in utf8 format.</returns>
    /// <param name="t">The string to convert.</param>
    protected string MakeTextUtf8Compatible(string t) {
        // Returned unchanged if the encoding round-trip throws.
        string s = "????";
        Encoding utf8Encoder = Encoding.UTF8;
        try {
            // A round-trip through UTF-8 bytes; with .NET's default UTF-8 encoding, invalid
            // sequences such as unpaired surrogates become replacement characters.
            s = utf8Encoder.GetString(utf8Encoder.GetBytes(t));
        } catch(Exception e) {
            Logger.Error(e.StackTrace, false);
        }
        return s;
    }

    protected virtual void Awake() {
        Initialize();
    }

    protected virtual void Initialize() {
        if(initialized) { return; }
        // Set before the work below, so any Initialize call reached from inside does nothing.
        initialized = true;
        originalScale = textMesh.transform.localScale;
        color = textMesh.GetComponent<Renderer>().material.color;
        text = textMesh.text;
        // No redraw here: the mesh keeps its authored text until Text is set, ForceTextMeshUpdate
        // is called or SetBounds redraws.
        SetBounds(GetComponent<BoundingBox>(), false);
    }

    /// <summary>
    /// Replaces the fitting box; by default refits at once against the new bounds.
    /// </summary>
    public void SetBounds(BoundingBox newBounds, bool redraw = true) {
        boundingBox = newBounds;
        if(redraw) {
            UpdateTextMesh();
        }
    }
}
