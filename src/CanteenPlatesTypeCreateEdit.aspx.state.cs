/*
 * Holds the plate type details as a plain field, so the value lasts only for the current request.
 */
using System;
using System.Collections;
using System.Data;

public partial class CanteenPlatesTypeCreateEdit
{
    private DataTable dtCanteenPlatesTypeDetails;
}
