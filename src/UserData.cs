/*
 * A plain pair of a name and an integer score.
 */
using System;

public class UserData  {
    public String name;
    public int score;
}
