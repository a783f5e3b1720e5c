/*
 * Stores the adventure script's integer variables in a Hashtable keyed by name and serves the
 * script commands that change or test them. varNUMBER sends each CALC_TYPE to a read-modify-write
 * helper. The checkNUM_INT, checkNUM_NUM and checkINT_INT families send each COMPARE_TYPE to a
 * comparison of a variable with a constant, of two variables, or of two constants. Reading a
 * variable that has not been seen creates it with 0, so both tests and arithmetic treat missing
 * names as zero.
 */
using System.Collections;

public class AL_AdventureVariableManager {
    
    #region field
    
    /// <summary>
    /// Values are boxed ints, and getValue(key) casts each one back to int, so any other type
    /// placed in the exposed table would fail that cast.
    /// </summary>
    private System.Collections.Hashtable table = new Hashtable();
    
    #endregion
    
    #region process
    
    public AL_AdventureVariableManager() {
    }
    /// <summary>
    /// Returns the live table itself, so any change the caller makes affects this manager.
    /// </summary>
    public System.Collections.Hashtable getValue() {
        return this.table;
    }
    /// <summary>
    /// Has a side effect: a missing key is added with 0, so even a comparison leaves the name in
    /// the table.
    /// </summary>
    public int getValue(string key) {
        if(this.table.ContainsKey(key)) {
            return ((int)this.table[key]);
        }
        this.table.Add(key, 0);
        return 0;
    }
    /// <summary>
    /// Returns the stored value when the key already exists but 0 when the key is added; assigning
    /// 5 to a new name returns 0 while storing 5.
    /// </summary>
    public int setValue(string key, int value) {
        if(this.table.ContainsKey(key)) {
            this.table[key] = value;
            return ((int)this.table[key]);
        }
        this.table.Add(key, value);
        return 0;
    }
    /// <summary>
    /// int.Parse throws FormatException on a non-numeric string, and the result of the calculation
    /// is discarded.
    /// </summary>
    public void varNUMBER(string key, AL_SFR_S_Command.CALC_TYPE type, string num) {
        this.varNUMBER(key, type, int.Parse(num));
    }
    /// <summary>
    /// Returns the variable's new value, and an unlisted type changes nothing and returns 0. The
    /// arithmetic helpers read through getValue first, so the key exists by the time setValue runs
    /// and the new value comes back.
    /// </summary>
    public int varNUMBER(string key, AL_SFR_S_Command.CALC_TYPE type, int num) {
        switch (type) {
            case AL_SFR_S_Command.CALC_TYPE.PLUS:{
                return this.varNUMBER_plus(key, num);
            }
            case AL_SFR_S_Command.CALC_TYPE.MINUS:{
                return this.varNUMBER_minus(key, num);
            }
            case AL_SFR_S_Command.CALC_TYPE.MULTIPLIED:{
                return this.varNUMBER_multiplied(key, num);
            }
            case AL_SFR_S_Command.CALC_TYPE.DIVIDED:{
                return this.varNUMBER_divided(key, num);
            }
            case AL_SFR_S_Command.CALC_TYPE.EQUAL:{
                return this.varNUMBER_equal(key, num);
            }
        }
        return 0;
    }
    public bool checkNUM_INT(string key, AL_SFR_S_Command.COMPARE_TYPE type, string num) {
        return this.checkNUM_INT(key, type, int.Parse(num));
    }
    /// <summary>
    /// An unlisted COMPARE_TYPE returns false here and in the other two check families.
    /// </summary>
    public bool checkNUM_INT(string key, AL_SFR_S_Command.COMPARE_TYPE type, int num) {
        switch (type) {
            case AL_SFR_S_Command.COMPARE_TYPE.HIGH:{
                return this.checkNUM_INT_high(key, num);
            }
            case AL_SFR_S_Command.COMPARE_TYPE.HIGH_EQUAL:{
                return this.checkNUM_INT_highequal(key, num);
            }
            case AL_SFR_S_Command.COMPARE_TYPE.EQUAL:{
                return this.checkNUM_INT_equal(key, num);
            }
            case AL_SFR_S_Command.COMPARE_TYPE.LOW_EQUAL:{
                return this.checkNUM_INT_lowequal(key, num);
            }
            case AL_SFR_S_Command.COMPARE_TYPE.LOW:{
                return this.checkNUM_INT_low(key, num);
            }
        }
        return false;
    }
    
    /// <summary>
    /// The operands are reversed compared with checkNUM_INT: key2's value is the left side. With
    /// key at 3 and key2 at 5, HIGH is true because 5 &gt; 3.
    /// </summary>
    public bool checkNUM_NUM(string key, AL_SFR_S_Command.COMPARE_TYPE type, string key2) {
        switch (type) {
            case AL_SFR_S_Command.COMPARE_TYPE.HIGH:{
                return this.checkNUM_NUM_high(key, key2);
            }
            case AL_SFR_S_Command.COMPARE_TYPE.HIGH_EQUAL:{
                return this.checkNUM_NUM_highequal(key, key2);
            }
            case AL_SFR_S_Command.COMPARE_TYPE.EQUAL:{
                return this.checkNUM_NUM_equal(key, key2);
            }
            case AL_SFR_S_Command.COMPARE_TYPE.LOW_EQUAL:{
                return this.checkNUM_NUM_lowequal(key, key2);
            }
            case AL_SFR_S_Command.COMPARE_TYPE.LOW:{
                return this.checkNUM_NUM_low(key, key2);
            }
        }
        return false;
    }
    
    /// <summary>
    /// Compares two literal ints without touching the table; HIGH means num1 &gt; num2.
    /// </summary>
    public bool checkINT_INT(int num1, AL_SFR_S_Command.COMPARE_TYPE type, int num2) {
        switch (type) {
            case AL_SFR_S_Command.COMPARE_TYPE.HIGH:{
                return this.checkINT_INT_high(num1, num2);
            }
            case AL_SFR_S_Command.COMPARE_TYPE.HIGH_EQUAL:{
                return this.checkINT_INT_highequal(num1, num2);
            }
            case AL_SFR_S_Command.COMPARE_TYPE.EQUAL:{
                return this.checkINT_INT_equal(num1, num2);
            }
            case AL_SFR_S_Command.COMPARE_TYPE.LOW_EQUAL:{
                return this.checkINT_INT_lowequal(num1, num2);
            }
            case AL_SFR_S_Command.COMPARE_TYPE.LOW:{
                return this.checkINT_INT_low(num1, num2);
            }
        }
        return false;
    }
    private int varNUMBER_plus(string key, int num) {
        int val = this.getValue(key);
        val += num;
        return this.setValue(key, val);
    }
    private int varNUMBER_minus(string key, int num) {
        int val = this.getValue(key);
        val -= num;
        return this.setValue(key, val);
    }
    private int varNUMBER_multiplied(string key, int num) {
        int val = this.getValue(key);
        val *= num;
        return this.setValue(key, val);
    }
    private int varNUMBER_divided(string key, int num) {
        int val = this.getValue(key);
        // Integer division truncates toward zero: 7 divided by 2 stores 3, and -7 divided by 2
        // stores -3. A num of 0 throws DivideByZeroException.
        val /= num;
        return this.setValue(key, val);
    }
    /// <summary>
    /// Assignment skips the read, so for a new key the return is 0 from setValue rather than num.
    /// </summary>
    private int varNUMBER_equal(string key, int num) {
        return this.setValue(key, num);
    }
    /// <summary>
    /// Missing keys compare as 0, so HIGH against -1 on a new name is true.
    /// </summary>
    private bool checkNUM_INT_high(string key, int num) {
        int val = this.getValue(key);
        if (val > num) {
            return true;
        }
        return false;
    }
    private bool checkNUM_INT_highequal(string key, int num) {
        int val = this.getValue(key);
        if (val >= num) {
            return true;
        }
        return false;
    }
    private bool checkNUM_INT_equal(string key, int num) {
        int val = this.getValue(key);
        if (val == num) {
            return true;
        }
        return false;
    }
    private bool checkNUM_INT_lowequal(string key, int num) {
        int val = this.getValue(key);
        if (val <= num) {
            return true;
        }
        return false;
    }
    private bool checkNUM_INT_low(string key, int num) {
        int val = this.getValue(key);
        if (val < num) {
            return true;
        }
        return false;
    }
    private bool checkNUM_NUM_high(string key, string key2) {
        int val = this.getValue(key);
        int val2 = this.getValue(key2);
        if (val2 > val) {
            return true;
        }
        return false;
    }
    private bool checkNUM_NUM_highequal(string key, string key2) {
        int val = this.getValue(key);
        int val2 = this.getValue(key2);
        if (val2 >= val) {
            return true;
        }
        return false;
    }
    private bool checkNUM_NUM_equal(string key, string key2) {
        int val = this.getValue(key);
        int val2 = this.getValue(key2);
        if (val2 == val) {
            return true;
        }
        return false;
    }
    private bool checkNUM_NUM_lowequal(string key, string key2) {
        int val = this.getValue(key);
        int val2 = this.getValue(key2);
        if (val2 <= val) {
            return true;
        }
        return false;
    }
    private bool checkNUM_NUM_low(string key, string key2) {
        int val = this.getValue(key);
        int val2 = this.getValue(key2);
        if (val2 < val) {
            return true;
        }
        return false;
    }
    private bool checkINT_INT_high(int num1, int num2) {
        if (num1 > num2) {
            return true;
        }
        return false;
    }
    private bool checkINT_INT_highequal(int num1, int num2) {
        if (num1 >= num2) {
            return true;
        }
        return false;
    }
    private bool checkINT_INT_equal(int num1, int num2) {
        if (num1 == num2) {
            return true;
        }
        return false;
    }
    private bool checkINT_INT_lowequal(int num1, int num2) {
        if (num1 <= num2) {
            return true;
        }
        return false;
    }
    private bool checkINT_INT_low(int num1, int num2) {
        if (num1 < num2) {
            return true;
        }
        return false;
    }
    
    #endregion
}
