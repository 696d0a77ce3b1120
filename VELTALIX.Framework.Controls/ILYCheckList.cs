/*
 * Declares a generic check-list contract in which T1 types items, T2 values and T3 texts, each
 * offered as a single selection and as checked lists, bound through DataSource, ValueMember and
 * DisplayMember.
 */
using System;
using System.Collections.Generic;

namespace VELTALIX.Framework.Controls
{
    public interface ILYCheckList<T1, T2, T3>
    {
        int SelectedIndex { get; set; }

        List<Int32> CheckedIndexs { get; }

        T1 SelectedItem { get; }

        List<T1> CheckedItems { get; }

        T2 SelectedValue { get; }

        List<T2> CheckedValues { get; }

        T3 SelectedText { get; }

        List<T3> CheckedTexts { get; }

        object DataSource { get; set; }

        string ValueMember { get; set; }

        string DisplayMember { get; set; }

        void UnCheckAll();

        void CheckAll();
    }
}
