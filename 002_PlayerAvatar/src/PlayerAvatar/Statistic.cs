/*
 * A number with a serialized base and a list of multiplicative modifiers. Value returns the base
 * times a combined factor. The factor is rebuilt from all modifiers in order whenever a modifier
 * change has marked it dirty.
 */
using System;  
using UnityEngine;  
using System.Collections.Generic;    
	
namespace PlayerAvatar  
{ 
    [Serializable] 
    public class Statistic
    {
        [SerializeField]private float _baseValue;
        
        private float _modifier;
        private List<Modifier> _modifiers;
        private bool _isDirty;

        public float Value
        {
            get
            {
                if (_isDirty)
                {
                    Recalcuate();
                }
                return _baseValue * _modifier;
            }
        }

        public float BaseValue
        {
            get
            {
                return _baseValue;
            }
            // Not marking dirty is fine here: the base is multiplied in directly on each read.
            set
            {
                _baseValue = value;
            }
        }

        public Statistic()
        {
            Initialize(0);
        }
        public Statistic(float baseValue)
        {
            Initialize(baseValue);
        }

        private void Initialize(float baseValue)
        {
            this._baseValue = baseValue;
            _modifiers = new List<Modifier>();
            _modifier = 1;
        }
            
        public void AddModifier(Modifier modifier)
        {
            _modifiers.Add(modifier);
            _isDirty = true;
        }
        public void RemoveModifier(Modifier modifier)
        {
            _modifiers.Remove(modifier);
            _isDirty = true;
        }
        /// <summary>
        /// Removes every named modifier with this ID; plain Modifiers are never matched by ID.
        /// </summary>
        public void RemoveNamedModifiers(int id)
        {
            _modifiers.RemoveAll(x => (x is INamedModifier) && 
                (x as INamedModifier).InstanceID == id);
            _isDirty = true;
        }

        public bool Contain(int id)
        {
            return _modifiers.Find(x => (x is INamedModifier) && 
                (x as INamedModifier).InstanceID == id) != null;
        }
        public bool Contain(Modifier modifier)
        {
            return _modifiers.Contains(modifier);
        }

        /// <summary>
        /// Starts at 1, multiplies each modifier in list order, and rounds the factor, not the
        /// final value, to two decimals. For example, 0.75 and 0.75 give 0.5625, which rounds to
        /// 0.56, so a base of 8 reads 4.48.
        /// </summary>
        private void Recalcuate()
        {
            _modifier = 1;
            foreach (var modifier in _modifiers)
            {
                _modifier = modifier.Modify(_modifier);
            }

            _modifier = (float)Math.Round(_modifier, 2);
        }
    }  
}  
