/*
 * Shows each item whose uniform matches the given id and hides the rest; with no match, everything
 * is hidden.
 */
using System;
using UnityEngine;

public class UniformAwareView : MonoBehaviour {

    [Serializable]
    public class Item {
        public CharacterUniformId uniformId;
        public GameObject content;
    }

    public Item[] items;

    public void SetUniform(CharacterUniformId id) {
        foreach (var item in items) {
            item.content.SetActive(item.uniformId == id);
        }
    }
}
