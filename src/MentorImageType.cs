/*
 * Tags an object as showing the left or right mentor image.
 */
using UnityEngine;
public class MentorImageType : MonoBehaviour {
 public MentorType mentorImageType;
public enum MentorType{leftMentor,rightMentor}
}
